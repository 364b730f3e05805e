using UnityEngine;

public class Monster : MonoBehaviour
{
	// The stage's current monsters by role; cleared when the stage exits.
	public static Monster S, B, F;
}
