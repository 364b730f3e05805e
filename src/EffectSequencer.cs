using UnityEngine;
using System.Collections;

/// <summary>
/// Plays its effects one after another, interval seconds apart (the stage clear show).
/// </summary>
public class EffectSequencer : MonoBehaviour
{
	public EffectLoader[] effects = new EffectLoader[0];
	public float interval = 0.3f;

	public void StartSequence()
	{
		StartCoroutine( SequenceProcess() );
	}

	IEnumerator SequenceProcess()
	{
		for( int ii = 0 ; ii < effects.Length ; ii ++ )
		{
			effects[ii].Play();
			yield return new WaitForSeconds( interval );
		}
	}
}
