/*
 * Plays character sound effects by name. Parallel lists of clips and SOUND names are folded into a
 * lookup dictionary on Awake. Each PlaySound call uses the current AudioSource from a rotating
 * pool and then advances the index, so consecutive sounds go to different sources. Nothing plays
 * while Option.GetSound() is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharAudioManager : MonoBehaviour 
{
	public List<AudioClip> sounds;
	public List<SOUND> soundNames;
	public Dictionary<SOUND, AudioClip> soundNameIndexes = new Dictionary<SOUND, AudioClip>();
	
	public enum SOUND
	{
		NOTHING,
		CANNON_1,
		CANNON_2,
		not_use0,
		CLEAR3_1,
		CLEAR3_2,
		CLEAR4_1,
		CLEAR4_2,
		CLEAR5_1,
		CLEAR5_2,
		DAMAGE_1,
		DAMAGE_2,
		DAMAGE_3,
		DAMAGE_4,
		FLIP,
		GO,
		JUMP,
		LANDING,
		RAPPEL,
		ROPE,
		SLIP
	}
	
	/// <summary>
	/// This only appends to the two lists; entries added after Awake reach soundNameIndexes only if
	/// Indexing runs again.
	/// </summary>
	public void AddSound(SOUND name_p, AudioClip ac_p)
	{
		sounds.Add(ac_p);
		soundNames.Add(name_p);
	}
	
	public AudioSource[] soundSource;
	private int _soundSourceIndex = 0;
	
	public AudioSource GetSoundSource()
	{
		return soundSource[_soundSourceIndex];
	}
	
	public void SetNextSoundIndex()
	{
		_soundSourceIndex++;
		// Round-robin wrap: with three sources the index goes 0, 1, 2, 0.
		if(_soundSourceIndex >= soundSource.Length)
		{
			_soundSourceIndex = 0;
		}
	}
	
	void Awake()
	{
		Indexing();
	}
	
	void Indexing()
	{
		soundNameIndexes.Clear();		
		for(int i=0; i<soundNames.Count; i++)
		{
			// On a duplicate name the first clip wins. sounds must have an entry at every index
			// soundNames has.
			if(!soundNameIndexes.ContainsKey(soundNames[i]))
			{
				soundNameIndexes.Add(soundNames[i], sounds[i]);
			}
		}
	}
	
	public void PlaySound(SOUND soundName_p)
	{
		if(Option.GetSound())
		{
			GetSoundSource().mute = false;
			// A name missing from the dictionary makes the indexer throw KeyNotFoundException.
			GetSoundSource().clip = soundNameIndexes[soundName_p];
			GetSoundSource().Play();
			SetNextSoundIndex();
		}
	}
}
