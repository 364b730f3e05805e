/*
 * The static PlaySound calls reach the AudioManager whose Awake ran last. They do nothing while
 * none exists or while sound is switched off in Option.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In-stage sounds. Stage sounds play in turn over soundSource; the character's voices go to the
/// CharAudioManager that ResourceManager.LoadSoundInGame built.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public enum SOUND
	{
		NONE,
		BIGSTAR,
		CHECKPOINT,
		CROWCATCH,
		DIE,
		FIREBALL,
		GUN_MOVE,
		GUN_ROTATE,
		MONSTER_KILL,
		ROCK_CRASH,
		STAGE_SHOW,
		STAR_1,
		STAR_2,
		STAR_3,
		TREASURE_1,
		TREASURE_2,
		TREASURE_3,
		TREASURE_4,
		TREASURE_5
	}

	static AudioManager _instance;

	public List<AudioClip> sounds = new List<AudioClip>();
	/// <summary>
	/// This list runs parallel to sounds: the clip for soundNames[i] is sounds[i].
	/// </summary>
	public List<SOUND> soundNames = new List<SOUND>();
	public AudioSource[] soundSource;

	int _soundSourceIndex;

	void Awake()
	{
		_instance = this;
	}

	public static void PlaySound( SOUND soundName_p )
	{
		if( _instance == null || !Option.GetSound() ) return;

		AudioSource source = _instance.soundSource[_instance._soundSourceIndex];
		int index = _instance.soundNames.IndexOf( soundName_p );
		// A name missing from soundNames gives a null clip, so that source plays nothing.
		source.clip = index < 0 ? null : _instance.sounds[index];
		source.Play();
		// With three sources the index goes 0, 1, 2, 0, so each new sound takes the source that
		// was used longest ago.
		_instance._soundSourceIndex = ( _instance._soundSourceIndex + 1 ) % _instance.soundSource.Length;
	}

	public static void PlaySound( CharAudioManager.SOUND soundName_p )
	{
		if( ResourceManager.instance.charAudio != null ) ResourceManager.instance.charAudio.PlaySound( soundName_p );
	}
}
