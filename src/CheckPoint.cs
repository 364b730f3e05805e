/*
 * Keeps the latest checkpoint the live player has touched in static state shared by every
 * checkpoint, so other code can read its position, facing and distance-guide index. A checkpoint
 * switches its on/off visuals once, bumps a shared counter and logs the event. Objects registered
 * after the latest checkpoint are re-enabled and sent MSG_Reset by ResetEnvironmentsBeforeChecked.
 * StageManager calls Reset at stage start to clear the previous stage's state.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckPoint : HurdleBase
{
	/* 체크 포인트
	 *  - 스테이지 시작지점에 있지 않아도 체크포인트 배치가 가능해야 함 
	 *  - 맵에 배치된 체크포인트로 진입한 순서에 맞춰 위치가 저장됨
	 * */
	
	public GameObject checkOnBody;
	public GameObject checkOffBody;
	public GameObject[] panelsByTheme;
	
	
	public bool isRightDirection = true;
	
	private static CheckPoint lastCheckPoint;
	public static int lastCheckPointNum;
	private static int lastCheckPointDistanceGuideIndex;
	
	private static List<GameObject> resetableItems = new List<GameObject>();
	
	/// <summary>
	/// Falls back to the zero vector when no checkpoint has been reached.
	/// </summary>
	public static Vector2 GetLastCheckPointPos() 
	{
		if( lastCheckPoint == null  ) return Vector2.zero;
		return lastCheckPoint.transform.position;
	}
	
	/// <summary>
	/// Gives a sign: 1 when facing right or with no checkpoint, otherwise -1.
	/// </summary>
	public static float GetLastCheckPointDir() 
	{
		if( lastCheckPoint == null  ) return 1;
		if( lastCheckPoint.isRightDirection ) return 1;
		return -1;
	}
	
	public static int GetLastCheckPointDistanceGuideIndex() 
	{
		return lastCheckPointDistanceGuideIndex;	
	}
	
	public static void Reset() 
	{
		lastCheckPoint = null;
		lastCheckPointNum = 0;
		resetableItems.Clear();
	}
	
	private bool isChecked = false;
	
	/// <summary>
	/// Items are recorded only once a checkpoint exists, so objects passed before the first
	/// checkpoint are never restored.
	/// </summary>
	public static void AddResetableItems( GameObject resetableItem_p )
	{
		if( lastCheckPoint != null ) 
		{
			resetableItems.Add( resetableItem_p );
		}
	}
	
	public static void ResetEnvironmentsBeforeChecked() 
	{
		if( lastCheckPoint != null ) 
		{
			for( int ii = 0 ; ii < resetableItems.Count ; ii ++ ) 
			{
				resetableItems[ii].SetActive( true );	
				resetableItems[ii].SendMessage( "MSG_Reset" , SendMessageOptions.DontRequireReceiver );
			}
			// Clearing means a second call does nothing until new items are registered.
			resetableItems.Clear();
		}
	}
	
	void Start()
	{
		checkOnBody.SetActive( false );
		checkOffBody.SetActive( true );
		
		isChecked = false;
	}
		
	void MSG_RefreshTheme( int themeNum_p )
	{
		for( int ii = 0 ; ii < panelsByTheme.Length ; ii ++ ) 
			panelsByTheme[ii].gameObject.SetActive( false );
		
		panelsByTheme[themeNum_p].SetActive( true );
	}

	public override void OnEnterFieldCollider( FieldCollider.TYPE type_p )
	{
		
		switch( type_p ) 
		{
		case FieldCollider.TYPE.PLAYER:
			if( Player.instance.IsLive() ) Check();
			
			break;
		}
	}
	
	private void Check() 
	{
		// The flag makes each checkpoint count once, so re-entering it changes nothing.
		if( !isChecked )
		{
			AudioManager.PlaySound( AudioManager.SOUND.CHECKPOINT );
	
			lastCheckPoint = this;
			
			lastCheckPointNum ++;
			// Items passed before this checkpoint stay as they are on a later restore.
			resetableItems.Clear();
			
			checkOnBody.SetActive( true );
			checkOffBody.SetActive( false );
			
			isChecked = true;
			
			lastCheckPointDistanceGuideIndex = Player.instance.nowPlayingStage.GetDistanceGuideIndex();
			
			UIMainGame.instance.distance.SetCheckPoint( Player.instance.nowPlayingStage.GetPlayerDistance() );
			
			StageManager.instance.AddPlayLog( "CHECHPOINT_TIME" , System.DateTime.Now.ToString() );
			StageManager.instance.AddPlayLog( "CHECHPOINT_POS" , gameObject.transform.position.ToString() );
		}
	}
}
