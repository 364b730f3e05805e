/*
 * Stage select screen. On start it hooks the clear-score button and unloads all loaded asset
 * bundles, and Escape quits. Clearing asks for confirmation, then deletes all PlayerPrefs, resets
 * the data and reloads the main scene.
 */
using UnityEngine;

public class UISelectStage : MonoBehaviour {

	public UIButton btnScoreClear;
	
	public StageReadySubMenu stageReadyPanel;
	
	void Start () {
		
		// Removing before adding keeps exactly one copy of this handler even if it was already
		// attached.
		UIEventListener.Get(btnScoreClear.gameObject).onClick -= OnClickClearScore;
		UIEventListener.Get(btnScoreClear.gameObject).onClick += OnClickClearScore;
		Init();
		Debug.Log( "UISelect Stage?");
	}
	
	void Init() {	
		ResourceManager.RemoveAllLoadedAssetBundles();
	}
	
	void SelectStage(int stageNum_p) {
		// The static last-selected number is set before LoadStage is called.
		UISelectStageSlot.lastSelectedStageNum = stageNum_p;
		ResourceManager.instance.LoadStage(stageNum_p, false);
	}
	
	void Update() {
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	void OnClickClearScore(GameObject go) {
		
		UISystemPopup.OpenPopup("Really? \n\n Is Sure Clear All Score Data?", ClearAllDatasAndReloadSelectScene);
		
	}
	
	
	void ClearAllDatasAndReloadSelectScene() {
		
		PlayerPrefs.DeleteAll();		
		StandaloneManager.instance.SetInitDatas();
		ResourceManager.instance.LoadMainScene();
	}
	
	
}
