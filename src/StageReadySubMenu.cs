/*
 * Shows a stage's ready panel. ShowReadyPanel stores the stage number, fills the title and wires
 * both buttons on every show. Start hides the panel and asks StandaloneManager to start that
 * stored stage. Close only hides the panel.
 */
using UnityEngine;

/// <summary>
/// Ready panel of the stage-select scene: the stage title and a start button.
/// </summary>
public class StageReadySubMenu : MonoBehaviour
{
	public static StageReadySubMenu instance;

	public UILabel		labelTitle;
	public GameObject	btnReadyStart;
	public GameObject	btnReadyClose;

	int stageNum;

	void Awake()
	{
		instance = this;
	}

	public void ShowReadyPanel(int stageNum_p, bool isRetry_p)
	{
		stageNum = stageNum_p;
		labelTitle.text = TextData.instance.GetText("STAGE_READY_TITLE", stageNum_p);
		// Assigning onClick replaces any earlier handler, so repeated shows do not stack calls.
		UIEventListener.Get(btnReadyStart).onClick = OnStart;
		UIEventListener.Get(btnReadyClose).onClick = OnClose;

		gameObject.SetActive(true);
		transform.localPosition = Vector3.zero;
	}

	public void ShowReadyPanel(int stageNum_p, int rating_p, bool isRetry_p)
	{
		ShowReadyPanel(stageNum_p, isRetry_p);
	}

	public void hidePanel()
	{
		gameObject.SetActive(false);
	}

	void OnStart(GameObject go)
	{
		hidePanel();
		StandaloneManager.instance.StartStage(stageNum);
	}

	void OnClose(GameObject go)
	{
		hidePanel();
	}
}
