using UnityEngine;

/// <summary>
/// One stage slot on the map: number, stars and lock. A tap on the slot (its parent object) opens
/// the stage, or the locked gate of the head stage.
/// </summary>
public class StageSlotObject : MonoBehaviour
{
	public int stageNum;

	public UILabel	labelStageNum;
	public UISprite	sprStar;
	public UISprite	sprSlot;

	bool isOpen;

	public void InitSlot(int nStage_p, int clearGrade_p, bool bOpen_p)
	{
		stageNum = nStage_p;
		isOpen = bOpen_p;

		labelStageNum.text = nStage_p.ToString();
		sprStar.spriteName = "img_star_" + clearGrade_p;
		sprSlot.spriteName = bOpen_p ? "btn_stage_open" : "btn_stage_lock";

		UIEventListener.Get(transform.parent.gameObject).onClick = OnClickSlot;
	}

	void OnClickSlot(GameObject go)
	{
		if(isOpen || stageNum == GAME_DATA.headStage)
			StandaloneManager.instance.OpenStageSlot(stageNum);
	}
}
