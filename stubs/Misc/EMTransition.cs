// Stand-in for the EM Transition asset's EMTransition (the game's customised copy): a screen transition; nothing is
// drawn, so playing it either way does nothing.
using UnityEngine;

public class EMTransition : MonoBehaviour
{
	public void PlayForward() { }

	public void PlayBackword() { }
}
