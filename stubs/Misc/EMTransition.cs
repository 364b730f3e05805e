// Stand-in for the EM Transition asset's EMTransition (the game's customised copy): a screen transition; the
// direction of the last play is stored (nothing is drawn).
using UnityEngine;

public class EMTransition : MonoBehaviour
{
	public bool playedForward;
	public bool playedBackward;

	public void PlayForward() { playedForward = true; playedBackward = false; }

	public void PlayBackword() { playedBackward = true; playedForward = false; }
}
