/*
 * A marker component that carries only a direction flag, set to right by default.
 */
using UnityEngine;

public class ZonePoint : MonoBehaviour
{
	public bool isRightDirection = true;
}
