/*
 * Runs one stage segment and measures how far the player has come through it. A start stage places
 * the player 0.3 s after Start through StartFromThisStage, and every other stage disables itself.
 * The start and end points are static and shared by all stages: zoneStart of the start stage, and
 * the EndZone child of whichever stage ran Start last. Pattern stages chain terrainPatterns in a
 * loop, moving the next pattern to join the last one whenever OnEnterFieldCollider runs. Distance
 * is either the straight line from start to end or the length along the distanceGuides polyline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage : MonoBehaviour
{
	public GameObject fallowingMonster;
	public static GameObject startPoint;
	public static GameObject endPoint;
	
	/*
	 * 패턴 스테이지를 위한 
	 */
	public GameObject zoneStart;
	public GameObject zoneEnd;
	public FieldCollider linkChecker;
	public ZonePoint[] jumpStage; // 5스테이지용 점프 포지션 저장용 배열. 

	private ZonePoint _zoneStart;
	private ZonePoint _zoneEnd;
	
	public List<Vector3> distanceGuides;
	public bool isUseDistanceGuide = false;
	public bool isStartStage = false;
	public bool isPlaying = false;
	public bool isPattern = false;
	public List<TerrainPattern> terrainPatterns;
	private int _stagePatternLastIndex = 0;
	private int _distanceGuideIndex = 0;
	
	private List<float> _guideDistances = new List<float>();
	private float _totalGuideDistance = 0;
	private EndZone _tmpEndZone;
	
	// paltform pos
	private Vector3 _stagePatternMovePos = new Vector3(0, 0, 0);	

	private Vector3 linkerPos;
	private int _tmpLastIndex;
	private Vector3 _tmpStageDistance;
	
	private float _distance;
	
	void Start()
	{
		if (zoneStart != null)
		{
			_zoneStart = zoneStart.GetComponent<ZonePoint>();
		}
		
		if (zoneEnd != null)
		{
			_zoneEnd = zoneEnd.GetComponent<ZonePoint>();
		}
		
		if( isStartStage ) 
		{
			startPoint = zoneStart;
			_tmpEndZone = GetComponentInChildren<EndZone>();
			if( _tmpEndZone != null ) endPoint = _tmpEndZone.gameObject;
			
			StartCoroutine( StartFromThisStageReady() );
		}
		else 
		{
			_tmpEndZone = GetComponentInChildren<EndZone>();
			if( _tmpEndZone != null ) endPoint = _tmpEndZone.gameObject;
		
			gameObject.SetActive(false);
		}

	}
	
	/// <summary>
	/// Moves to the next guide when the player comes within 2 units of it, at most one step per
	/// frame. Guide points are offsets from the stage position.
	/// </summary>
	void Update()
	{
		if( isUseDistanceGuide 
			&& _distanceGuideIndex < distanceGuides.Count - 1
			&& Vector2.Distance( gameObject.transform.position + distanceGuides[_distanceGuideIndex + 1] , Player.instance.gameObject.transform.position ) < 2f )
		{
			_distanceGuideIndex ++;
		}
	}
	
	private IEnumerator StartFromThisStageReady() 
	{
		yield return new WaitForSeconds( 0.3f );
		
		StartFromThisStage();
	}
	
	public void StartFromThisStage() 
	{
		// The start position is the sum of the two local positions. The tutorial starts 20 units
		// further left.
		Player.instance.x = zoneStart.transform.localPosition.x + transform.localPosition.x;
		Player.instance.y = zoneStart.transform.localPosition.y + transform.localPosition.y;
		if (StageManager.instance.isTutorial)
        {
            Player.instance.x -= 20f;
        }

		Player.instance.RenderPos();
		
		if( _zoneStart.isRightDirection ) Player.instance.Flip( 1f );
		else Player.instance.Flip( -1f );
		
		Player.instance.nowPlayingStage = this;
		
		isPlaying = true;
		
		if( isPattern )
		{
			// Treating the last pattern as the current tail makes the first ShiftTerrain wrap to
			// index 0, and the linker starts at the end of that last pattern.
			_stagePatternLastIndex = terrainPatterns.Count - 1;
			SetLinker();
		}
		
		_distanceGuideIndex = 0;
		
		if( isUseDistanceGuide ) 
		{
			// Builds cumulative lengths. For guides (0,0), (3,4), (3,10) the list becomes [0, 5,
			// 11] and the total becomes 11.
			_totalGuideDistance = 0;
			_guideDistances.Clear();
			_guideDistances.Add( 0f );
			for( int ii = 1 ; ii < distanceGuides.Count ; ii ++ ) {
				_totalGuideDistance += Vector2.Distance( distanceGuides[ii-1] , distanceGuides[ii] );
				_guideDistances.Add( _totalGuideDistance );
			}
		}
	}
	
	public void StopThisStage()
	{
		isPlaying = false;
		gameObject.SetActive( false );
	}
	
	
	private void OnEnterFieldCollider( FieldCollider.TYPE type_p )
	{
		ShiftTerrain();

		SetLinker();
	}
	
	private void OnExitFieldCollider( FieldCollider.TYPE type_p )
	{
	}
	
	private void SetLinker()
	{
		// Places the checker 20 units before the tail pattern's end, so the next pattern is joined
		// before the player reaches the gap.
		linkerPos = terrainPatterns[_stagePatternLastIndex].linkerEnd.gameObject.transform.position;
		linkerPos.x -= 20;
		linkChecker.gameObject.transform.position = linkerPos;
	}
	
	
	private void ShiftTerrain()
	{
		// The index wraps round. With 3 patterns the tail goes 2 → 0 → 1 → 2.
		_tmpLastIndex = _stagePatternLastIndex;

		if( _stagePatternLastIndex >= terrainPatterns.Count - 1 )
			_stagePatternLastIndex = 0;
		else
			_stagePatternLastIndex ++;
		
		// Moves the new tail so its linkerStart meets the old tail's linkerEnd. An end at (50,0)
		// and a start at (10,2) give a move of (40,-2).
		_tmpStageDistance = terrainPatterns[_tmpLastIndex].linkerEnd.gameObject.transform.position - terrainPatterns[_stagePatternLastIndex].linkerStart.gameObject.transform.position;
		terrainPatterns[_stagePatternLastIndex].gameObject.transform.Translate( _tmpStageDistance );
		terrainPatterns[_stagePatternLastIndex].RedrawTerrain();
	}
	
	public float GetTotalDistance() 
	{
		// Returns 1, not 0, when either point is missing.
		if( startPoint == null || endPoint == null) return 1;
		
		if( isUseDistanceGuide ) 
		{ 
			return _totalGuideDistance;
		}
			
		
		return Vector2.Distance( startPoint.transform.position , endPoint.transform.position );
	}
	
	public float GetPlayerDistance() 
	{
		if( startPoint == null || endPoint == null) return 0;

		if( isUseDistanceGuide ) 
		{ 
			// Adds the straight distance from the current guide point to the player onto the path
			// length up to that guide.
			return _guideDistances[_distanceGuideIndex] + Vector2.Distance( distanceGuides[_distanceGuideIndex] + gameObject.transform.position , Player.instance.gameObject.transform.position );
		}
		else
		{
			// Total minus the remaining straight-line distance to the end, with no clamping.
			return GetTotalDistance() - Vector2.Distance( Player.instance.gameObject.transform.position , endPoint.transform.position );	
		}
		
		
	}

	public float GetBossDistance()
	{
		if( startPoint == null || endPoint == null || fallowingMonster == null ) return 0;
		
		// Uses the straight-line formula even in guide mode, and returns 0 when there is no
		// fallowingMonster.
		return GetTotalDistance() - Vector2.Distance( fallowingMonster.transform.position , endPoint.transform.position );
	}

	public int GetDistanceGuideIndex()
	{
		return _distanceGuideIndex;
	}
	
	public void SetDisTanceGuideIndex( int index_p )
	{
		_distanceGuideIndex = index_p;
	}
}
