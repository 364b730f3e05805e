/*
 * Holds a reference to a pet's skeleton animation and nothing else.
 */
using UnityEngine;

public class PetAnimation : MonoBehaviour {
	public SkeletonAnimation skelAni;
}
