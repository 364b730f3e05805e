using UnityEngine;

/// <summary>
/// A character's Spine skeleton, made by ResourceManager.GetCharacterAnimation.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	public SkeletonAnimation skelAni;

	public void SetAnimation(int track_p, string name_p, bool loop_p)
	{
		skelAni.state.SetAnimation(track_p, name_p, loop_p);
	}

	public void SetTimeScale(float scale_p)
	{
		skelAni.timeScale = scale_p;
	}
}
