/*
 * Lazily creates one panel from Resources that lists friends the player can boast to. The caller
 * sets boastType before ShowPanel, and that value selects the friend filter. DoBeforeShow rewires
 * the close button and rebuilds the list from GAME_DATA's sorted friend list. Friends who are
 * blocked or still have a share tick are always skipped. OnClose can open SubPanelStageClear2 for
 * a follow-up boast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubPanelBoast : SubPanelBasic
{
	public GameObject 			btnClose;
	
	public BoastListItem 		boastListItemPrefab;
	
	public GameObject 			scrollView;
	public ScrollViewContent	scrollContent;
	public GameObject			noFreind;
	
	private ArrayList			itemList;
	public string 				boastType;
		
	private static UnityEngine.Object resourceData;
	
	private static SubPanelBoast instance = null;
	/// <summary>
	/// The prefab is loaded once into the static resourceData and instantiated on the first call.
	/// Later calls return the same instance.
	/// </summary>
	public static SubPanelBoast GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelBoast", typeof(SubPanelBoast));
			instance = GameObject.Instantiate(resourceData) as SubPanelBoast;
		}
		
		return instance;
	}
	
	public static void Hide()
	{
		// Does nothing if the panel was never created.
		if(instance == null) return;
		instance.HidePanel();
	}
	
	public void Init()
	{
	}
	
	public override void DoBeforeShow()
	{
		// Removing the handler before adding it keeps exactly one handler attached across repeated
		// shows.
		UIEventListener.Get( btnClose.gameObject ).onClick -= OnClose;			
		UIEventListener.Get( btnClose.gameObject ).onClick += OnClose;
		
		
		RefreshList();
	}
    
	public override void DoAfterHide()
	{
	}
	
	public void OnClose(GameObject go)
	{		
		bool isMoveNextStagePanel = false;
		if( boastType == "NEW_STAGERECORD" )
		{
			// When a record boast closes and the second result boast is enabled, the stage-clear
			// panel reopens for the last stage in MOVE_NEXTSTAGE mode.
			if( StageSelectSceneManager.instance.IsEnableResultBoast2() )
			{
				SubPanelStageClear2.GetInstace().Init( GAME_DATA.lastStage );
				SubPanelStageClear2.GetInstace().boastType = "MOVE_NEXTSTAGE";
				SubPanelStageClear2.GetInstace().ShowPanel();				
			}
			else if( StageSelectSceneManager.instance.PanelStageClearOption != "CLOSE" )
			{
				isMoveNextStagePanel = true;
			}
		}
		else if( boastType == "MOVE_NEXTSTAGE" )
		{
			if( StageSelectSceneManager.instance.PanelStageClearOption != "CLOSE")
			{
				isMoveNextStagePanel = true;
			}
		}
		
		if( isMoveNextStagePanel )
		{
			int headStage = GAME_DATA.lastStage;
			
			if(StageSelectSceneManager.instance.PanelStageClearOption == "NEXTSTAGE" )	headStage = GAME_DATA.lastStage+1;
            
		}
		
		
		
		// The handler is detached on close, and DoBeforeShow attaches it again on the next show.
		UIEventListener.Get( btnClose.gameObject ).onClick -= OnClose;			
		HidePanel();
	}
	
	void InitList()
	{	
		// Without friends the list is emptied and the no-friend notice shown.
		if( GAME_DATA.appFriendDic == null || GAME_DATA.appFriendDic.Count == 0 ) {
			noFreind.SetActive( true );
			scrollContent.setData(new List<object>());
			return;
		}
		
		List<object> sortedList = new List<object>();
		int headStage = GAME_DATA.lastStage;
		
		if( boastType == "NEW_STAGERECORD" )
		{
			Debug.Log(" boastType NEW_STAGERECORD" );
			int rating = GAME_DATA.getStageRating(headStage);
			// With 2 or more stars, a friend is listed when their rating on this stage is lower.
			// For example, if the player has 3 stars, a friend with 2 is listed and a friend with
			// 3 is not. A rating of 1 instead lists friends whose head stage is below lastStage. A
			// rating of 0 or below lists nobody.
			if( rating >= 2 )
			{
				foreach(GameUser kFriendUser in GAME_DATA.getSortedAppFriendList())
				{
					if( kFriendUser.isBlockMessage || kFriendUser.isKakaoBlock || GAME_DATA.getShareTick(kFriendUser.userID) > 0 )
					{
						continue;
					}
					
					if( GAME_DATA.getStageRating(kFriendUser.ratings,headStage) < rating )
					{
						sortedList.Add(kFriendUser);
					}
				}
			}
			else if( rating == 1 )
			{
				foreach(GameUser kFriendUser in GAME_DATA.getSortedAppFriendList())
				{
					if( kFriendUser.isBlockMessage || kFriendUser.isKakaoBlock || GAME_DATA.getShareTick(kFriendUser.userID) > 0 )
					{
						continue;
					}
					if( kFriendUser.headStg < headStage )
					{		
						sortedList.Add(kFriendUser);
					}
				}	
			}
		}
		else if( boastType == "MOVE_NEXTSTAGE" )
		{
			Debug.Log(" boastType MOVE_NEXTSTAGE" );
			foreach(GameUser kFriendUser in GAME_DATA.getSortedAppFriendList())
			{
				if( kFriendUser.isBlockMessage || kFriendUser.isKakaoBlock || GAME_DATA.getShareTick(kFriendUser.userID) > 0 )
				{
					continue;
				}
				// In next-stage mode, only friends whose head stage equals the player's last stage
				// are listed.
				if( kFriendUser.headStg == headStage )
				{		
					sortedList.Add(kFriendUser);
				}
			}		
		}
		
		// The notice shows exactly when the filtered list is empty, which includes any boastType
		// other than the two handled above.
		noFreind.SetActive( sortedList.Count <= 0 );
		scrollContent.setData(sortedList);
	}
    public void RefreshList()
	{
		InitList();
	}
}
