// Stand-in for NGUI (Tasharen) UIDrawCall: only its Clipping enum is used.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}
