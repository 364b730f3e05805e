/*
 * Shows a continue popup after the player dies and routes its three buttons: spend gold to revive,
 * watch an ad to revive, or close and let the death proceed. Each choice hides the popup before
 * handing control to Player.instance. Open must run before any click, because it binds the
 * handlers.
 */
using UnityEngine;
using System.Collections;

public class UIPopupContinue : MonoBehaviour
{
	public UILabel lblTitle;
	public UILabel lblText;
	public UILabel lblGold;
	public UILabel lblAds;

	public UIButton btnClose;
	public UIButton btnContinueGold;
	public UIButton btnContinueAds;

	public CharacterAnimation charAni;

	int needGold = 1500;

	public void Open (bool isRevivable_p, bool isRevivableByAds_p)
	{
		gameObject.SetActive (true);

		// Removing each handler before adding it keeps repeated Open calls from binding it twice.
		UIEventListener.Get (btnClose.gameObject).onClick -= OnClickClose;
		UIEventListener.Get (btnClose.gameObject).onClick += OnClickClose;

		UIEventListener.Get (btnContinueGold.gameObject).onClick -= OnClickContinueGold;
		UIEventListener.Get (btnContinueGold.gameObject).onClick += OnClickContinueGold;

		UIEventListener.Get (btnContinueAds.gameObject).onClick -= OnClickContinueAds;
		UIEventListener.Get (btnContinueAds.gameObject).onClick += OnClickContinueAds;

		btnContinueAds.isEnabled = StandaloneManager.instance.IsAdsReady ();

		lblTitle.text = TextData.instance.GetText ("STAGE_READY_TITLE", GAME_DATA.lastStage);
		lblText.text = TextData.instance.GetText ("POPUP_CONTINUE");
		lblGold.text = Util.GetCommaNumber (needGold);
		lblAds.text = TextData.instance.GetText ("BTN_ADS");

		// The dying character is built once, parented to the popup and reused on later opens.
		if (charAni == null) {
			string costume = GAME_DATA.GetCostume (GAME_DATA.gameOptions ["USING_CHAR"]);
			charAni = ResourceManager.GetCharacterAnimation (GAME_DATA.gameOptions ["USING_CHAR"], costume, false);
			charAni.SetAnimation (0, "die", true);
			charAni.SetTimeScale (2);

			charAni.gameObject.transform.parent = gameObject.transform;
			charAni.gameObject.transform.localPosition = new Vector3 (6, 6, 0);
			charAni.gameObject.transform.localScale = Vector3.one * 70;

			charAni.skelAni.renderer.sortingOrder = 1;
			charAni.skelAni.renderer.material.renderQueue = 3000;
			charAni.skelAni.gameObject.layer = 0;
		}

		// These parameters decide the final enabled state of both continue buttons.
		btnContinueGold.isEnabled = isRevivable_p;
		btnContinueAds.isEnabled = isRevivableByAds_p;
	}

	public void OnClickClose (GameObject go)
	{
		DoDie ();
	}

	void OnClickContinueGold (GameObject go)
	{
		// If there is too little gold, the click does nothing.
		if (GAME_DATA.IsEnoughGold (needGold)) {
			StandaloneManager.instance.UseGold (needGold);
			FacebookManager.Log ("CONTINUE_STAGE_" + GAME_DATA.lastStage);
			// The revive runs one frame later in DoContinueProcess; disabling the button now stops
			// a second charge before then.
			StartCoroutine (DoContinueProcess ());
			btnContinueGold.isEnabled = false;

			AdBrixManager.SendLogWithParam ("continue_count", GAME_DATA.lastStage.ToString ());
			AdBrixManager.SendLog ("continue_stage" + GAME_DATA.lastStage, false);
		}
	}

	void OnClickContinueAds (GameObject go)
	{
		if (StandaloneManager.instance.IsAdsReady ()) {
			// This only starts the reward ad. The revive itself is in DoContinueByAds, which this
			// class does not call.
			StandaloneManager.instance.StartAdReward (StandaloneManager.AD_REWARD.CONTINUE, 0);
			btnContinueAds.isEnabled = false;

			AdBrixManager.SendLogWithParam ("ad03_count", GAME_DATA.lastStage.ToString ());
			AdBrixManager.SendLog ("ad03_stage" + GAME_DATA.lastStage, false);
		}
	}

	IEnumerator DoContinueProcess ()
	{
		yield return null;
		DoContinue ();
	}

	public void DoContinue ()
	{
		gameObject.SetActive (false);
		Player.instance.ReviveFromCheckPoint ();
	}

	public void DoContinueByAds ()
	{
		gameObject.SetActive (false);
		Player.instance.ReviveFromCheckPointByAds ();
	}

	void DoDie ()
	{
		// The popup hides first, then the player's death sequence starts.
		gameObject.SetActive (false);
		Player.instance.StartDieProcess ();
	}
}
