/*
 * Shows the stage-clear popup as a lazily created single instance. Init sets the stage label and
 * the caller sets boastType. DoBeforeShow wires both buttons and creates the in-use character's
 * win animation if none exists. It then calls IsEnableBoast, which rebuilds the list of friends to
 * boast to and decides the boast button and text. goBoastPanel passes boastType on to
 * SubPanelBoast. DoAfterHide unhooks the handlers and destroys the animation, so every show starts
 * fresh. IsEnableBoast walks appFriendDic.Values in dictionary order, so the first nickname shown
 * depends on that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubPanelStageClear2 : SubPanelBasic
{
	public GameObject 	btnBoast;
	public GameObject 	btnClose;
	public string		boastType;
		
	private List<GameUser> targetUserList;
	
	public CharacterAnimation charAni;
	
	
	private static UnityEngine.Object resourceData;
	
	private static SubPanelStageClear2 instance = null;

	public UILabel	labelText;
	public UILabel 	labelStageNum;

	public static SubPanelStageClear2 GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelStageClear2", typeof(SubPanelStageClear2));
			instance = GameObject.Instantiate(resourceData) as SubPanelStageClear2;
		}
		
		return instance;
	}
	
	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}
	
	public void Init(int _stageNum)
	{
		// D3 pads the number to three digits, so 7 becomes "Stage 007" while 1234 stays "Stage
		// 1234".
		labelStageNum.text = string.Format ("Stage {0:D3}", _stageNum);
	}
		
	public override void DoBeforeShow()
	{
		Debug.Log("CHECK DoBeforeShow" );
		Debug.Log( btnBoast + "   " + btnClose );
		// Removing each handler before adding it keeps exactly one handler per button when the
		// panel is shown repeatedly.
		UIEventListener.Get(btnBoast.gameObject).onClick -= goBoastPanel;
		UIEventListener.Get(btnBoast.gameObject).onClick += goBoastPanel;
		
		UIEventListener.Get(btnClose.gameObject).onClick -= OnClose;			
		UIEventListener.Get(btnClose.gameObject).onClick += OnClose;	

		Debug.Log("CHARANI");
		// The animation is built only when none exists. DoAfterHide sets charAni to null, so each
		// show after a hide builds a new one.
		if( charAni == null )
		{
			// The costume is looked up for the character stored under "USING_CHAR", the same key
			// used to fetch the animation.
			string playCostume = GAME_DATA.GetCostume(GAME_DATA.gameOptions["USING_CHAR"]);
			charAni = ResourceManager.GetCharacterAnimation( GAME_DATA.gameOptions["USING_CHAR"], playCostume, false );
			charAni.SetAnimation( 0, "win1", true );		
			charAni.SetTimeScale( 1f );			
			
			charAni.gameObject.transform.parent = gameObject.transform;
			// The animation is parented to the panel at local y -24 and scaled by 70 so it sits
			// inside the popup.
			charAni.gameObject.transform.localPosition = new Vector3( 0.0f , -24f, 0 );
			charAni.gameObject.transform.localScale = Vector3.one * 70f;
			// The sorting order, render queue 3000 and the panel's currentLayer together place the
			// skeleton in the same draw pass as the panel.
			charAni.skelAni.renderer.sortingOrder = 1;
			charAni.skelAni.renderer.material.renderQueue = 3000;	
			charAni.skelAni.gameObject.layer = currentLayer;
		}
		
		Debug.Log("labelText  " + labelText);
		
		// IsEnableBoast must run first because it rebuilds targetUserList, which the count
		// branches read. With four matching friends the text gets the first nickname and "3".
		// Both are shown again first, since an earlier show may have hidden them.
		btnBoast.SetActive(true);
		labelText.gameObject.SetActive(true);
		if(!IsEnableBoast())
		{
			btnBoast.SetActive(false);
			labelText.gameObject.SetActive(false);
		}
		else if( targetUserList.Count == 1 )
		{
			labelText.text = TextData.instance.GetText("WORLDMAP",targetUserList[0].nickname);			
		}
		else if( targetUserList.Count > 1 )
		{
			labelText.text = TextData.instance.GetText("WORLDMAP",targetUserList[0].nickname, (targetUserList.Count - 1).ToString());			
		}
	}
    
	public override void DoAfterHide()
	{
		UIEventListener.Get(btnBoast.gameObject).onClick -= goBoastPanel;
		UIEventListener.Get(btnClose.gameObject).onClick -= OnClose;			

		if( charAni != null )
		{
			
			// GetComponentInChildren checks charAni's own GameObject first, so this normally
			// destroys the object charAni is on.
			Destroy(charAni.transform.GetComponentInChildren<CharacterAnimation>().gameObject);
			charAni = null;
		}
	}

	public void goBoastPanel( GameObject go )
	{
		// The popup hides before the boast panel opens, and passing boastType makes the boast list
		// use the same filter that enabled the button here.
		HidePanel();
		SubPanelBoast.GetInstace().Init();
		SubPanelBoast.GetInstace().boastType = boastType;
		
		SubPanelBoast.GetInstace().ShowPanel();

	}
	
 	public void OnClose(GameObject go)
	{
		HidePanel();
		
		if(StageSelectSceneManager.instance.PanelStageClearOption != "CLOSE")
		{
			int headStage = GAME_DATA.lastStage;
			if(StageSelectSceneManager.instance.PanelStageClearOption == "NEXTSTAGE" )	headStage = GAME_DATA.lastStage+1;
		}
	}
	
	
	
	public bool IsEnableBoast()
	{
		// A new list is built on every call. DoBeforeShow reads its count and first entry right
		// after this returns.
		targetUserList = new List<GameUser>();
		int headStage = GAME_DATA.lastStage;
		int boastCount = 0;
		if( boastType == "NEW_STAGERECORD" )
		{
			int rating = GAME_DATA.getStageRating(headStage);
			if( rating >= 2 )
			{
				// appFriendDic must be non-null here, because it is enumerated directly.
				foreach(GameUser kFriendUser in GAME_DATA.appFriendDic.Values)
				{
					if( kFriendUser.isBlockMessage || kFriendUser.isKakaoBlock || GAME_DATA.getShareTick(kFriendUser.userID) > 0 )
					{
						continue;
					}
					// A friend counts when the player's rating beats theirs on this stage. For
					// example, player 2 against friend 1 counts, and player 2 against friend 2
					// does not.
					if( rating > GAME_DATA.getStageRating(kFriendUser.ratings,headStage) )
					{
						targetUserList.Add(kFriendUser);
						boastCount++;
					}
				}
				if( boastCount == 0 )
				{
					return false;
				}
			}
			else if( rating == 1 )
			{
				foreach(GameUser kFriendUser in GAME_DATA.appFriendDic.Values)
				{
					if( kFriendUser.isBlockMessage || kFriendUser.isKakaoBlock || GAME_DATA.getShareTick(kFriendUser.userID) > 0 )
					{
						continue;
					}					
					// With a single star, friends count when their head stage is still behind the
					// player's last stage.
					if( kFriendUser.headStg < headStage )
					{		
						targetUserList.Add(kFriendUser);
						boastCount++;
					}
				}	
				if( boastCount == 0 )
				{
					return false;
				}
			}
		}
		else if( boastType == "MOVE_NEXTSTAGE" )
		{
			foreach(GameUser kFriendUser in GAME_DATA.appFriendDic.Values)
			{
				if( kFriendUser.isBlockMessage || kFriendUser.isKakaoBlock || GAME_DATA.getShareTick(kFriendUser.userID) > 0 )
				{
					continue;
				}
				// In next-stage mode, friends count only when their head stage equals the player's
				// last stage.
				if( kFriendUser.headStg == headStage )
				{		
					targetUserList.Add(kFriendUser);
					boastCount++;
				}
			}		
			if( boastCount == 0 )
			{
				return false;
			}			
		}
		// An unknown boastType, or a rating of 0 or below, leaves boastCount at 0 and returns
		// false.
		if( boastCount > 0 ) return true;
		
		return false;
	}

}
