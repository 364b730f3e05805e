using UnityEngine;

/// <summary>
/// An effect object: Play shows it in place, PlayAbs detaches it first so it stays where it was
/// played when its owner moves or hides, Stop hides it.
/// </summary>
public class EffectLoader : MonoBehaviour
{
	public void Play()
	{
		gameObject.SetActive( true );
		foreach( ParticleSystem ps in GetComponentsInChildren<ParticleSystem>() ) ps.Play();
	}

	public void PlayAbs()
	{
		transform.parent = null;
		Play();
	}

	public void Stop()
	{
		gameObject.SetActive( false );
	}
}
