// Stand-in for NGUI (Tasharen) UIButton: a clickable widget; when not enabled it takes no clicks or presses
// (UIEventListener on the same object ignores them, as NGUI's disabled collider would).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
