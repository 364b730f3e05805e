/*
 * Shows one stage in the star-challenge list as a stage number plus filled or empty stars taken
 * from its rating. StarChallengeData is the row payload, and the Try button hides the challenge
 * panel.
 */
using UnityEngine;

public class StarChallengeListItem : BaseContentItem {
	
	public GameObject[]		star;
	public GameObject[]		star_dis;
	public UILabel			LabelStageNum;
	public GameObject		btnTry;
	
	StarChallengeData data;
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        data = (StarChallengeData)obj;

		LabelStageNum.text = data.stage.ToString();
		// The loop counts from 1, so star index i-1 is filled when i is within the rating. With a
		// maximum of 3 and rating 2, stars 0 and 1 are filled and star 2 is shown empty. Both
		// arrays need at least MAX_STAR_PER_STAGE entries.
		for( var i = 1 ; i <= GAME_DATA.MAX_STAR_PER_STAGE ; i++ )
		{
			if( i <= data.rating )
			{
				star[i-1].SetActive(true);
				star_dis[i-1].SetActive(false);
			} else {
				star[i-1].SetActive(false);
				star_dis[i-1].SetActive(true);
			}
		}      
    }
	
    public override void OnStopedList()
    {
		base.OnStopedList();
		
    }

	void Start()
	{
		UIEventListener.Get(btnTry).onClick = OnTryButton;
	}
	
	
	void OnTryButton(GameObject go)
	{
		SubPanelStarChallenge.Hide();
	}
}


public class StarChallengeData{
	public int stage;
	public int rating;
}
