/*
 * The first read of instance makes a GameObject that is kept across scene loads, and the static
 * helpers instantiate a Resources prefab and rename the copy. Loading a stage writes its number to
 * UISelectStageSlot and GAME_DATA and shows the loading progress UI. It then starts the async load
 * of the scene named by CodeDatas.stageName.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads scenes and Resources prefabs; one instance, made on first use and kept across scenes.
/// </summary>
public class ResourceManager : MonoBehaviour
{
	static ResourceManager _instance;
	public static ResourceManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameObject("ResourceManager").AddComponent<ResourceManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public Dictionary<string, PetInfoData> petInfoDataList { get { return PetInfoData.GetList(); } }

	// The running character's sounds in the stage scene; AudioManager plays through it.
	public CharAudioManager charAudio;

	public void StartDownloadResources()
	{
		// This runs only when no PetRenderManager exists yet, so repeat calls add no second one.
		if(PetRenderManager.instance == null) gameObject.AddComponent<PetRenderManager>().Init();
	}

	public void LoadMainScene()
	{
		Application.LoadLevelAsync("stageselect");
	}

	public void LoadStage(int stageNum_p, bool isRetry_p)
	{
		UISelectStageSlot.lastSelectedStageNum = stageNum_p;
		GAME_DATA.lastStage = stageNum_p;
		UILoadingProgressGameStart.SetActive(true);
		// Example: stage 12 loads scene "stage0012".
		Application.LoadLevelAsync(String.Format(CodeDatas.stageName, stageNum_p));
	}

	public void LoadBgm(string bgmName_p)
	{
		// Each call adds another AudioSource to StageManager's object and hands it over as the
		// BGM.
		AudioSource bgm = StageManager.instance.gameObject.AddComponent<AudioSource>();
		bgm.clip = Resources.Load("Sounds/" + bgmName_p, typeof(AudioClip)) as AudioClip;
		StageManager.instance.SetBgm(bgm);
		StageManager.instance.PlayBGM();
	}

	public void LoadSoundInGame(string charCode_p)
	{
		// This replaces any earlier charAudio reference, and the copy is named after the character
		// code.
		charAudio = Instantiate(Resources.Load("CharAudioManager", typeof(CharAudioManager))) as CharAudioManager;
		charAudio.name = charCode_p;
	}

	public static StageDamageData GetStageDamageData(string stageName_p)
	{
		// Returns a new default StageDamageData whatever the stage name.
		return new StageDamageData();
	}

	public static CharacterAnimation GetCharacterAnimation(string charCode_p, string costumeCode_p, bool isLoadingScreen_p = false)
	{
		// One prefab serves every character, and the copy is named after the costume code.
		CharacterAnimation ani = Instantiate(Resources.Load("CharacterAnimation", typeof(CharacterAnimation))) as CharacterAnimation;
		ani.name = costumeCode_p;
		return ani;
	}

	public static CharInfoData GetCharInfoData(string charID_p, int level_p)
	{
		return CharInfoData.Get(charID_p);
	}

	public static CharacterSkillData GetCharSkillData(string charID_p, int level_p)
	{
		// The skill text comes from the character catalogue; the level has no effect on it.
		return new CharacterSkillData(CharInfoData.Get(charID_p).SKILL);
	}

	public static PetAnimation GetPetAnimation(string petID_p)
	{
		PetAnimation ani = Instantiate(Resources.Load("PetAnimation", typeof(PetAnimation))) as PetAnimation;
		ani.name = petID_p;
		return ani;
	}

	public static void RemoveAllLoadedAssetBundles()
	{
	}

	public static void ExitApplication()
	{
		Application.Quit();
	}
}
