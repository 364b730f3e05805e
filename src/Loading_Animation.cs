/*
 * Plays the loading screen's Spine intro. All three skeletons start their one-shot "start" clip on
 * track 0. When skelChloe's track-0 entry ends, each of the three loops "idle" on track 1 and the
 * background effects switch on.
 */
using UnityEngine;
using System.Collections;

public class Loading_Animation : MonoBehaviour
{
	public SkeletonAnimation	skelBack;
	public SkeletonAnimation	skelChloe;
	public SkeletonAnimation	skelLogo;

	public Animator				EffPlayerBack;
	public ParticleSystem		EffPlayerBack2;

	void Start()
	{
		// Kept hidden until the intro ends, so the effect does not show over the start clips.
		EffPlayerBack.gameObject.SetActive(false);

		skelBack.state.SetAnimation(0, "start", false);
		skelChloe.state.SetAnimation(0, "start", false);
		skelLogo.state.SetAnimation(0, "start", false);

		// Only skelChloe's End event is handled, so its start clip alone decides when the idle
		// loops and effects begin.
		skelChloe.state.End += new Spine.AnimationState.StartEndDelegate(OnAnimationEnd);
	}

	private IEnumerator AnimationProcess()
	{
		yield return new WaitForSeconds(.8f);
        skelBack.state.SetAnimation(0, "idle", true);
        skelChloe.state.SetAnimation(0, "idle", true);
        skelLogo.state.SetAnimation(0, "idle", true);
        yield return new WaitForSeconds(.5f);
	}

	void OnAnimationEnd(Spine.AnimationState state_p, int track)
	{		
		// Track filter: only the end of the start clip on track 0 triggers the switch, not an end
		// on track 1.
		if (track == 0)
		{
			skelChloe.state.SetAnimation(1, "idle", true);
			skelBack.state.SetAnimation(1, "idle", true);
			skelLogo.state.SetAnimation(1, "idle", true);

			EffPlayerBack.gameObject.SetActive(true);
			EffPlayerBack2.Play();
		}
	}
}
