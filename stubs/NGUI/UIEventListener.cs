// Stand-in for NGUI (Tasharen) UIEventListener: one per GameObject (Get adds it once); the OnClick and OnPress
// messages sent to its object are handed to the onClick and onPress delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	bool Blocked()
	{
		UIButton button = GetComponent<UIButton>();
		return !enabled || (button != null && !button.isEnabled);
	}

	void OnClick() { if (onClick != null && !Blocked()) onClick(gameObject); }

	void OnPress(bool isPressed) { if (onPress != null && !Blocked()) onPress(gameObject, isPressed); }
}
