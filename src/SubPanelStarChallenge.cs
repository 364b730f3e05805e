/*
 * Lazily creates one panel that lists the unlocked stages not yet at full stars. DoBeforeShow
 * calls RefreshSubPanel, which builds StarChallengeData rows for the scroll view and then fills
 * the summary labels. Each row is displayed by StarChallengeListItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubPanelStarChallenge : SubPanelBasic
{
	public UILabel	labelMyNickName;
	public UILabel	labelNumOfStar;
	public UILabel	labelStageNum;
	
	public UISprite sprMyChar;
	public PhotoDownLoader myPd;
	
	public ScrollViewContent scrollContent;
	
	private static UnityEngine.Object resourceData;
	private static SubPanelStarChallenge instance = null;
	public static SubPanelStarChallenge GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelStarChallenge", typeof(SubPanelStarChallenge));
			
			instance = GameObject.Instantiate(resourceData) as SubPanelStarChallenge;
	
		}
		
		return instance;
	}
	
	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}

	public void Init()
	{
		// The icon comes from the no-argument Util.getCharSpriteIcon call.
		sprMyChar.spriteName = Util.getCharSpriteIcon();
	}
	
	public override void DoBeforeShow()
	{		
		RefreshSubPanel();
	}
    
	public override void DoAfterHide()
	{
	}
	
	void makeList()
	{
		List<object> dataList = new List<object>();
		// i is zero-based and the stage is i+1, so stages 1 to headStage are checked. For example,
		// with headStage 5, ratings 3,2,0,3,1, a maximum of 3 and an unlocked head stage, rows are
		// built for stages 2, 3 and 5.
		for( int i = 0 ; i < GAME_DATA.headStage ; i++ )
		{
			if ( i==GAME_DATA.MAX_STAGE) continue;
			// A locked head stage is left out of the list.
			if( i == GAME_DATA.headStage - 1 && GAME_DATA.GetHeadStageLocked () ) continue;
			
			int rating = GAME_DATA.getStageRating(i+1);
			
			if( rating < GAME_DATA.MAX_STAR_PER_STAGE )
			{				
				var data = new StarChallengeData();
				data.stage = i+1;
				data.rating = rating;
				
				dataList.Add(data);
			}
		}
		
		scrollContent.setData(dataList);		
		
	}
	
	void InitList()
	{
		labelMyNickName.text = string.Empty;
		// The total counts every stage up to headStage at full stars. For example, 10 stars over 5
		// stages at 3 each shows "10/15".
		labelNumOfStar.text = GAME_DATA.getTotalStar().ToString() + "/" + ( GAME_DATA.headStage * GAME_DATA.MAX_STAR_PER_STAGE ).ToString();
		labelStageNum.text = GAME_DATA.headStage.ToString ();
	}
	
	public void RefreshSubPanel()
	{
		makeList ();
		InitList ();
	}
}
