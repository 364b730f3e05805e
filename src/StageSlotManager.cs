/*
 * Binds global, one-based stage numbers to the fixed row of slot widgets shown for the current
 * world-map area. Each area covers MAX_SLOT_PER_WORLD consecutive stages, so a stage's slot is its
 * zero-based number modulo that count, offset by GAME_DATA.nCurrentAreaInWorldMap times it.
 * NormalStagesInit first makes GAME_DATA.stageRatings non-null, then sends every slot through
 * SetStageSlot, which reads the saved rating and the lock data to decide whether each slot opens.
 * Start publishes the component through the static instance field.
 */
using UnityEngine;

public class StageSlotManager : MonoBehaviour
{
	public UISelectStageSlot[] normalStageSlots;

	public GameObject panelTouchObject;

	public ArearRoadMaker	areaRoadMaker;

	public static StageSlotManager instance;

	public Camera ui_camera;


	
	public UISelectStageSlot getStageSlot(int nStage)
	{

		// Maps a one-based stage number to a slot in its world. With 30 slots per world, stage 61
		// goes to slot 0. Stage 120 gives -1, so it falls back to the last slot, as does any index
		// past the end.
		int index = (nStage % GAME_DATA.MAX_SLOT_PER_WORLD)-1;

		if( normalStageSlots.Length <= index ) {
			index = normalStageSlots.Length -1;
		}
		else if( index < 0 ) {
			index = normalStageSlots.Length -1;
		}

		return normalStageSlots[ index ];
	}
	
	public int GetMaxStageNum()
	{
		return normalStageSlots.Length;
	}


	void Start() {
		instance = this;
	}

	public int GetMaxNormalStage()
	{
		return normalStageSlots.Length;
	}


	public void InitNormalStageSlots()
	{
		for (int i = 0; i < GAME_DATA.MAX_SLOT_PER_WORLD; ++i) {
			// Both setters get the same global one-based number; in area 1 with 30 slots per
			// world, slot 0 gets stage 31. The loop runs MAX_SLOT_PER_WORLD times whatever
			// normalStageSlots.Length is, so the array must hold at least that many slots.
			normalStageSlots[i].SetStageNumInSlot(i + 1 + GAME_DATA.nCurrentAreaInWorldMap * GAME_DATA.MAX_SLOT_PER_WORLD);
			normalStageSlots[i].SetStageNum(i + 1 + GAME_DATA.nCurrentAreaInWorldMap * GAME_DATA.MAX_SLOT_PER_WORLD);
		}
	}


	public void NormalStagesInit()
	{
		Debug.Log (" initStageSlots======================");
		// A null rating string is treated as a new player with no ratings and stage 1 as head, so
		// the Length reads below and in SetStageSlot never meet null.
		if(GAME_DATA.stageRatings == null)
		{
			GAME_DATA.stageRatings=string.Empty;
			GAME_DATA.headStage=1;
		}
		Debug.Log ( " GAME_DATA.stageRatings.Length =" + GAME_DATA.stageRatings.Length );

		InitStageSlotHigher ();
	}

	private void InitStageSlotHigher()
	{
		for( int i = 0 ; i < normalStageSlots.Length ; ++i ){
			// Passes a zero-based global index; in area 2 with 30 slots per world, slot i maps to
			// index 60 + i.
			SetStageSlot( i + GAME_DATA.nCurrentAreaInWorldMap * GAME_DATA.MAX_SLOT_PER_WORLD );
		}
	}

	private void InitStageSlotLower()
	{
		
		for( int i = GAME_DATA.headStage-1 ; i >= 0 ; --i )
		{
			// Only indices inside the current area's range, from area*MAX up to but not including
			// area*MAX+MAX, are touched.
			if( i >= GAME_DATA.nCurrentAreaInWorldMap * GAME_DATA.MAX_SLOT_PER_WORLD && i < GAME_DATA.nCurrentAreaInWorldMap * GAME_DATA.MAX_SLOT_PER_WORLD + GAME_DATA.MAX_SLOT_PER_WORLD ) {
				SetStageSlot( i );
			}
		}
	}

	/// <summary>
	/// Takes a zero-based global index. stageRatings is read one character per stage, so an index
	/// inside it has a rating; the slot opens when that rating is positive or the stage is the head
	/// stage.
	/// </summary>
	public void SetStageSlot( int i )
	{
		int stageRating = 0;
		if( i < GAME_DATA.stageRatings.Length )
		{
			int index = i % GAME_DATA.MAX_SLOT_PER_WORLD;
			stageRating = GAME_DATA.getStageRating(i+1);
			normalStageSlots[index].InitSlotStage( i+1, stageRating, ((stageRating > 0)||(GAME_DATA.headStage==i+1)) );
		}
		else if( i == 0 || i == GAME_DATA.stageRatings.Length ) {
			if( Util.ContainsKey( GAME_DATA.headStageInfo, "LOCKED" ) ) {
				string status = string.Empty;
				GAME_DATA.headStageInfo.TryGetValue("LOCKED", out status);
				if( status == "Y" ) {
					normalStageSlots[i % GAME_DATA.MAX_SLOT_PER_WORLD].InitSlotStage( i+1, 0, false );
				}
				else if( status == "N" ) {  //  once a stage is unlocked, 이후 스테이지는 locked = N
					normalStageSlots[i % GAME_DATA.MAX_SLOT_PER_WORLD].InitSlotStage( i+1, 0, true );
				}
			}
			else {
				normalStageSlots[i % GAME_DATA.MAX_SLOT_PER_WORLD].InitSlotStage( i+1, 0, true );
			}
		}
		else { //stage locked(lock by stage)	
			normalStageSlots[i % GAME_DATA.MAX_SLOT_PER_WORLD].InitSlotStage( i+1, 0, false );
		}
	}
	
	

	public void InitBonusStageSlot()
	{
	}

	public void RefreshBonusStageSlot()
	{

	}

	public void UnlockAllStages()
	{
		int stageRating = 0;
		int areaFirst = GAME_DATA.nCurrentAreaInWorldMap * GAME_DATA.MAX_SLOT_PER_WORLD;
		for( int i = 0 ; i < normalStageSlots.Length ; ++i )
		{
			stageRating =0;
			// A stage with no rating character gets rating 0 but is still opened.
			if( i + areaFirst < GAME_DATA.stageRatings.Length )
			{
				stageRating = int.Parse(GAME_DATA.stageRatings[i + areaFirst].ToString());
			}
			normalStageSlots[i].InitSlotStage(i+1 + areaFirst, stageRating, true);
		}
	}
	

	public void InitAreaRoads()
	{	
		areaRoadMaker.addRoad ();
	}

	public bool IsInCamera( int stageNumMinus1 )
	{
		// Out-of-range or empty slots count as off screen.
		if( normalStageSlots.Length <= stageNumMinus1 || 
		   normalStageSlots[ stageNumMinus1 ] == null ) {
			return false;
		}

		float x = ui_camera.WorldToViewportPoint( normalStageSlots[stageNumMinus1].transform.position ).x;

		// Viewport x runs from 0 to 1 across the camera; the 0.1 margin on each side still counts
		// a slot just past the edge as visible, e.g. x = 1.05 returns true.
		if( x < -0.1f || 1.1f < x ) {
			return false;
		}
		return true;
	}
}
