/*
 * Plays background music and sound effects through static calls on the single instance set in
 * Awake. Clips are paired with enum names by list position, and Indexing builds lookup
 * dictionaries in which the first clip for a repeated name wins. Effects rotate through the
 * soundSource pool, so up to that many sounds can overlap without cutting each other off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class UIAudioManager: MonoBehaviour
{
	public enum BGM {	NOTHING,
		BGM0,
		BGM1,
	}
	
	
	public enum SOUND {	NOTHING,
		AREA_OPEN,
		CLICK_CANCEL,
		CLICK_OK,
		POPUP,
		SPECIAL_OPEN,
		STAGE_CLEAR_3,
		STAGE_CLEAR_4,
		STAGE_CLEAR_5,
		STAGE_FAIL,
		STAMP,
		START,
		STRENTHEN,
		STRENTHEN_SUCCESS_1,
		STRENTHEN_SUCCESS_2,
		STRENTHEN_SUCCESS_3,
	}
		
	
	//singleton UIAudioManager
	static UIAudioManager		_instance;


	public List<AudioClip>	 	sounds;
	public List<SOUND>			soundNames;
	public List<AudioClip>		bgms		= new List<AudioClip>();
	public List<BGM>			bgmNames	= new List<BGM>();
	
	public AudioSource 			bgmSource;

	public AudioSource[] 		soundSource;


	
	int							_soundSourceIndex;
	public Dictionary<BGM, AudioClip>		bgmNameIndexes 	= new Dictionary<BGM, AudioClip>();
	public Dictionary<SOUND, AudioClip>	soundNameIndexes= new Dictionary<SOUND, AudioClip>();
	
	
	void Awake()
	{
		_instance = this;
		
		Indexing();


		
	}
	//넣어놨던 음원 포지션에 맞게 인덱스를 짜서 저장한다
	void Indexing()
	{
		
		bgmNameIndexes.Clear();
		
		for( int i = 0 ; i < bgmNames.Count ; i++ )
		{
			if( bgmNameIndexes.ContainsKey( bgmNames[i] ) ) continue;
			
			// bgms must have a clip at every index bgmNames has; the two lists are parallel.
			bgmNameIndexes.Add( bgmNames[i], bgms[i] );
			
		}
		
		soundNameIndexes.Clear();
		
		for( int i = 0 ; i < soundNames.Count ; i++ )
		{
			if( soundNameIndexes.ContainsKey( soundNames[i] ) ) continue;
			
			soundNameIndexes.Add( soundNames[i], sounds[i] );
		}
	}
	
	
	public IEnumerator FadeOutBGM() {
		while( bgmSource.volume > 0.05f ) {
			// Steps of 0.05 every 0.1 s. From 0.5 that is about nine steps, roughly 0.9 s. PlayBGM
			// stops the fade and restores the volume.
			bgmSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.1f);
		}
		bgmSource.Stop();
	}
	
	public static void PlayBGM( BGM bgmName_p )
	{
		if( _instance == null ) return;

		// With music off in the options nothing changes, even if a track is playing.
		if( Option.GetBgm() ) {
			// Stopping all coroutines cancels a running FadeOutBGM before the volume is reset.
			_instance.StopAllCoroutines();
			_instance.bgmSource.mute	= false;
			_instance.bgmSource.volume	= 0.5f;
			_instance.bgmSource.clip 	= _instance.bgmNameIndexes[bgmName_p];
			_instance.bgmSource.Play();
		}

	}
	
	public static void StopBGM()
	{
		if( _instance == null ) return;
		
		_instance.StartCoroutine( _instance.FadeOutBGM() );
	}
	
	public static void PlaySound( SOUND soundName_p )
	{
		if( _instance == null ) return;

		if( Option.GetSound() ) {
			// Any failure, such as a name without a clip, is swallowed, and the pool index does
			// not advance.
			try {
				_instance.GetSoundSource().mute 	= false;
				_instance.GetSoundSource().clip 	= _instance.soundNameIndexes[soundName_p];
				_instance.GetSoundSource().Play();

				_instance.SetNextSoundIndex();
			} catch {}

		}
	}


	/**
	 * 소스 가져오기
	 */
	public AudioSource GetSoundSource()
	{
		return soundSource[_soundSourceIndex];
	}
	/**
	 * 인덱스 설정
	 */
	private void SetNextSoundIndex()
	{
		// Round-robin: with 3 sources the index goes 0, 1, 2, 0.
		_soundSourceIndex++;
		if( _soundSourceIndex >= soundSource.Length )
		{
			_soundSourceIndex = 0;
		}
	}

	public void AddBGM( BGM name_p, AudioClip ac_p )
	{
		// Clips added after Awake are not in the lookup dictionaries until Indexing runs again.
		bgms.Add( ac_p );
		bgmNames.Add( name_p );
	}
	
	public void AddSound( SOUND name_p, AudioClip ac_p )
	{
		sounds.Add( ac_p );
		soundNames.Add( name_p );
	}
}
