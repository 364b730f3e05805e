// Stand-in for NGUI (Tasharen) UIPanel: a widget container with a depth and a clipping mode.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
}
