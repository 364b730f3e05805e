/*
 * Runs the player's runner with its own physics, not with Unity's rigidbodies. Awake builds child
 * sensor pairs and a body collider and hands them to PlayerActionManager. Each frame Update works
 * out the velocity and calls Move, which advances in small sub-steps and asks the sensors about
 * terrain. The fields x and y hold the real position, and RenderPos copies them to the transform.
 * Touch input, and calls from balls, rappels, ladders and gravity zones, change the velocity or
 * take over the position. Damage, PreDie, ReviveFromCheckPoint and Complete move the runner
 * through its lives and end states, and they report to UIMainGame and StageManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The runner. x/y are its feet in world units; PlayerActionManager's sensors find terrain.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the Player that woke last is the one held here.
	/// </summary>
	public static Player instance;

	const float GRAVITY = 50;
	const float MAX_FALL = 30;
	const float JUMP = 17;
	const float CLIMB = 6;
	/// <summary>
	/// Largest move per Move sub-step. It is also the height gained in one sub-step when climbing a
	/// low step.
	/// </summary>
	const float STEP = 0.1f;
	const float MAGNET_RANGE = 6;
	/// <summary>
	/// PreDie offers a continue only while fewer than three revives have been used.
	/// </summary>
	const int MAX_REVIVE = 3;

	/// <summary>
	/// The order of these values matters: IsReady, IsLive and Update compare states with &lt; and
	/// &gt;=.
	/// </summary>
	enum STATE
	{
		NONE,
		READY,
		RUN,
		COMPLETE,
		PREDIE,
		DIE
	}

	/// <summary>
	/// Writing the transform directly does not move the runner, because the next RenderPos
	/// overwrites it from x and y.
	/// </summary>
	public float x;
	public float y;
	public Stage nowPlayingStage;
	public ItemStatusManager itemStatusManager = new ItemStatusManager();
	public bool isComplete_tutorial;
	public bool isRopeGrab;
	public bool isRappelGrab;

	STATE _state = STATE.NONE;
	PlayerActionManager _pam;
	float _speed;
	/// <summary>
	/// Always -1 or 1, since it is only set through Flip or the initialiser. _startDir keeps the
	/// facing from SetReady for a revive that has no checkpoint.
	/// </summary>
	float _dir = 1;
	float _startDir = 1;
	float _vy;
	/// <summary>
	/// Horizontal speed set by JumpCustom. While it is non-zero it replaces the run speed and the
	/// booster, and the first grounded frame clears it.
	/// </summary>
	float _airVX;
	bool _isGrounded;
	bool _isPressed;
	bool _isRunable = true;
	bool _isLockZone;
	float _timeTouchLock;
	float _timeInvincible;
	/// <summary>
	/// Fall limit. It stays at MinValue until SetReady, so no fall death can happen before then;
	/// after that it sits 30 below the feet at the last grounded frame.
	/// </summary>
	float _deathY = float.MinValue;
	/// <summary>
	/// 0 means no flip is waiting. Otherwise it holds -1 or 1, which Update applies at the next
	/// landing.
	/// </summary>
	float _flipReservation;
	int _life = 1;
	int _maxLife = 1;
	int _reviveNum;
	/// <summary>
	/// A count rather than a flag, so that leaving one of two overlapping ladders keeps the runner
	/// on the other.
	/// </summary>
	int _ladderNum;
	Rappel _rappel;
	JumpingBall _ball;
	bool _isBallFired;
	Vector3 _ballOrigin;
	List<GravityAccelerator> _gravityZones = new List<GravityAccelerator>();
	List<JumpingBall> _jumpedBalls = new List<JumpingBall>();

	void Awake()
	{
		instance = this;
		x = transform.position.x;
		y = transform.position.y;

		// Feet at the origin, a body 1 wide and 2 tall; each sensor reaches 0.1 past the body.
		_pam = gameObject.AddComponent<PlayerActionManager>();
		_pam.rayChecker_Top = Ray( 0, 1.9f, 0, 2.1f );
		_pam.rayChecker_Bottom = Ray( 0, 0.1f, 0, -0.1f );
		_pam.rayChecker_LeftTop = Ray( -0.4f, 0.6f, -0.6f, 0.6f );
		_pam.rayChecker_LeftBot = Ray( -0.4f, 0.05f, -0.6f, 0.05f );
		_pam.rayChecker_RightTop = Ray( 0.4f, 0.6f, 0.6f, 0.6f );
		_pam.rayChecker_RightBot = Ray( 0.4f, 0.05f, 0.6f, 0.05f );
		// The box is 1×2 and centred at y 1, so it spans from the feet at y 0 up to y 2. That
		// matches the sensor layout.
		BoxCollider2D body = Child( HurdleBase.PLAYER_BODYNAME, 0, 0 ).AddComponent<BoxCollider2D>();
		body.size = new Vector2( 1, 2 );
		body.center = new Vector2( 0, 1 );
		// Runs after every sensor field has been assigned.
		_pam.Init();
	}

	GameObject Child( string name_p, float x_p, float y_p )
	{
		GameObject go = new GameObject( name_p );
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3( x_p, y_p, 0 );
		return go;
	}

	/// <summary>
	/// Returns the start and end of one sensor as children, so the sensors follow the transform
	/// that RenderPos moves.
	/// </summary>
	GameObject[] Ray( float x0_p, float y0_p, float x1_p, float y1_p )
	{
		return new GameObject[] { Child( "ray", x0_p, y0_p ), Child( "ray", x1_p, y1_p ) };
	}

	void Start()
	{
		RefreshDatasFromGameOptions();
	}

	public void RefreshDatasFromGameOptions()
	{
		// The maximum is 1 plus one for each LIFE option set to "Y": LIFE1 and LIFE3 on give 3.
		// Lives are then refilled, and the shield and potion are overwritten from the options.
		_maxLife = 1;
		foreach( string key in new string[] { "LIFE1", "LIFE2", "LIFE3" } )
			if( Util.GetDictionaryValue( PlayerInfo.gameOption, key ) == "Y" ) _maxLife ++;
		_life = _maxLife;
		itemStatusManager.isShield = Util.GetDictionaryValue( PlayerInfo.gameOption, "SHIELD" ) == "Y";
		itemStatusManager.isPotion = Util.GetDictionaryValue( PlayerInfo.gameOption, "POTION" ) == "Y";
	}

	public void SetMaxSpeed( float speed_p ) { _speed = speed_p; }

	public void RenderPos()
	{
		transform.position = new Vector3( x, y, transform.position.z );
	}

	/// <summary>
	/// Zero or any positive value faces right.
	/// </summary>
	public void Flip( float dir_p ) { _dir = dir_p < 0 ? -1 : 1; }

	public void SetFlipResetvation( bool isLeft_p ) { _flipReservation = isLeft_p ? -1 : 1; }

	public void SetReady()
	{
		_state = STATE.READY;
		_startDir = _dir;
		_deathY = y - 30;
		UIMainGame.instance.SetLife( _life, _maxLife );
		UIMainGame.instance.RefreshAll();
	}

	/// <summary>
	/// IsReady is true for NONE and READY. IsLive is true for NONE, READY and RUN.
	/// </summary>
	public bool IsReady() { return _state <= STATE.READY; }
	public bool IsLive() { return _state < STATE.COMPLETE; }
	public bool IsComplete() { return _state == STATE.COMPLETE; }
	public bool IsPreDie() { return _state == STATE.PREDIE; }
	public bool IsDie() { return _state == STATE.DIE; }
	public bool IsStrong() { return itemStatusManager.IsBig() || itemStatusManager.IsBooster(); }

	public bool IsDamagable()
	{
		// The invincibility window lasts 1.5 s after Damage or a revive.
		return _state == STATE.RUN && !IsStrong() && _timeInvincible < Time.time && !isComplete_tutorial;
	}

	public void SetRunable( bool runable_p ) { _isRunable = runable_p; }
	public void SetTouchLockTime( float sec_p ) { _timeTouchLock = Time.time + sec_p; }
	public void SetControllLockZone( bool lock_p ) { _isLockZone = lock_p; }
	public bool IsControllLockZone() { return _isLockZone; }

	public void SetTouchAction( bool pressed_p, bool fromSimplePause_p )
	{
		// The pressed flag is stored before any lock check, because ladder climbing in Update
		// reads it every frame even while touches are locked.
		_isPressed = pressed_p;
		if( !pressed_p || _timeTouchLock > Time.time || _isLockZone || isComplete_tutorial ) return;

		// The first touch from READY only starts the run. The else chain means it never jumps as
		// well.
		if( _state == STATE.READY )
		{
			_state = STATE.RUN;
			UIMainGame.instance.HideTouchGuid();
			AudioManager.PlaySound( CharAudioManager.SOUND.GO );
		}
		else if( _state != STATE.RUN ) return;
		else if( _ball != null )
		{
			if( _isBallFired ) return;
			StartBallPath();
		}
		else if( isRappelGrab )
		{
			RappelUnGrab();
			_vy = JUMP;
		}
		else if( _ladderNum <= 0 )
		{
			if( !_isGrounded ) return;
			_vy = JUMP;
			_isGrounded = false;
			AudioManager.PlaySound( CharAudioManager.SOUND.JUMP );
		}
		// Counts starts, launches, rappel releases, ground jumps and touches on a ladder. The
		// early returns above are not counted.
		StageManager.instance.touchNumUseful ++;
	}

	void Update()
	{
		// PREDIE and DIE freeze the runner. COMPLETE keeps going with zero horizontal speed, so it
		// can still fall and land.
		if( _state >= STATE.PREDIE ) return;
		float dt = Time.deltaTime;

		if( itemStatusManager.IsMagnet() && nowPlayingStage != null )
		{
			// Searches the stage's children every frame. Each star within 6 units of the runner is
			// told to start its magnetism.
			foreach( Item_Star star in nowPlayingStage.GetComponentsInChildren<Item_Star>() )
				if( Vector2.Distance( star.transform.position, transform.position ) < MAGNET_RANGE )
					star.SendMessage( "MSG_StartMagnetism", SendMessageOptions.DontRequireReceiver );
		}

		if( _ball != null )
		{
			FollowBall();
		}
		else if( isRappelGrab )
		{
			// On the wire the runner moves at the bare run speed, with no booster, gravity or
			// sensor checks.
			x += _dir * _speed * dt;
			// Hanging from the wire by the hands.
			y = _rappel.GetParrelPosWorldY( x ) - 2;
		}
		else
		{
			// Speed is 0 unless the runner is in RUN and runable. Otherwise a set _airVX wins; if
			// not, the booster scales the run speed, so 8 becomes 12.
			float vx = _state == STATE.RUN && _isRunable ? ( _airVX != 0 ? _airVX : _speed * ( itemStatusManager.IsBooster() ? 1.5f : 1 ) ) : 0;
			// While on a ladder and held, the runner stops and rises at CLIMB, with gravity
			// skipped. Letting go lets gravity act again the next frame.
			if( _ladderNum > 0 && _isPressed && _state == STATE.RUN )
			{
				vx = 0;
				_vy = CLIMB;
			}
			else
			{
				float gravity = GRAVITY;
				foreach( GravityAccelerator zone in _gravityZones )
					if( !zone.isOnlyUseLanding || _vy <= 0 ) gravity *= zone.gravityMultiply;
				_vy -= gravity * dt;
				if( _vy < -MAX_FALL ) _vy = -MAX_FALL;
			}
			bool wasGrounded = _isGrounded;
			// Move recomputes _isGrounded, so wasGrounded holds the previous frame's value.
			Move( vx * _dir * dt, _vy * dt );
			if( _isGrounded )
			{
				_airVX = 0;
				// The death line moves on every grounded frame, so a drop of more than 30 below
				// the last ground ends the run.
				_deathY = y - 30;
				if( !wasGrounded && _state == STATE.RUN ) AudioManager.PlaySound( CharAudioManager.SOUND.LANDING );
				if( _flipReservation != 0 )
				{
					// The flip sound plays only when the reserved direction differs from the
					// current one.
					if( _flipReservation != _dir ) AudioManager.PlaySound( CharAudioManager.SOUND.FLIP );
					Flip( _flipReservation );
					_flipReservation = 0;
				}
			}
			if( y < _deathY && _state == STATE.RUN )
			{
				PlayerInfo.lastDamageReason = "FALL";
				PreDie();
			}
		}
		RenderPos();
	}

	/// <summary>
	/// Moves in steps of at most STEP, so no sensor can pass through terrain within one step. A
	/// low obstacle ahead (only the lower side sensor hits) is climbed as a step.
	/// </summary>
	void Move( float dx_p, float dy_p )
	{
		// Cleared first, so only a sub-step that finds ground sets it again.
		_isGrounded = false;
		// Always at least one step. For example, dx 0.25 and dy -0.05 give 0.25/0.1 = 2.5,
		// truncated to 2, plus 1: three steps of about 0.083 and -0.017.
		int steps = 1 + (int)( System.Math.Max( System.Math.Abs( dx_p ), System.Math.Abs( dy_p ) ) / STEP );
		dx_p /= steps;
		dy_p /= steps;
		for( int ii = 0 ; ii < steps ; ii ++ )
		{
			// The sensors are refreshed before every sub-step, using the current facing.
			_pam.UpdateStatus( _dir );
			if( dy_p <= 0 && _pam.IsTangentBottom() )
			{
				// Landing zeroes the remaining vertical movement of this call and the velocity for
				// the next frame.
				dy_p = 0;
				_vy = 0;
				_isGrounded = true;
			}
			else if( dy_p > 0 && _pam.IsTangentTop() )
			{
				dy_p = 0;
				_vy = 0;
			}
			// The side sensors are chosen by _dir, not by the sign of dx_p.
			if( dx_p != 0 && !( _dir > 0 ? _pam.IsTangentRight() : _pam.IsTangentLeft() ) )
			{
				// When only the lower side sensor touches, the runner rises one STEP and does not
				// advance in this sub-step. Later sub-steps try again from the raised height.
				if( _dir > 0 ? _pam.IsTangentBottomRight() : _pam.IsTangentBottomLeft() ) y += STEP;
				else x += dx_p;
			}
			y += dy_p;
			// Moves the transform, and with it the sensor children, so the next UpdateStatus
			// probes from the new position.
			RenderPos();
		}
	}

	public void JumpCustom( float powerX_p, float powerY_p )
	{
		// The inputs are scaled: powers (4, 10) give an air speed of 6 and an upward speed of 20.
		_vy = powerY_p * 2;
		_airVX = powerX_p * 1.5f;
		_isGrounded = false;
	}

	/// <summary>
	/// A plain ball starts its path at once; a launcher holds the runner in the cannon until the
	/// next touch fires it. Path points are offsets from the ball.
	/// </summary>
	public void JumpingBallStart( JumpingBall ball_p )
	{
		_ball = ball_p;
		_isBallFired = false;
		// While _ball is set, Update follows the ball instead of running the physics.
		_vy = 0;
		if( !ball_p.isLauncher ) StartBallPath();
	}

	void StartBallPath()
	{
		_isBallFired = true;
		// The path start is captured when the ball fires, and path values are added to it.
		_ballOrigin = _ball.transform.position;
		if( _ball.isLauncher )
		{
			_ball.LauncherFire();
			AudioManager.PlaySound( Random.Range( 0, 2 ) == 0 ? CharAudioManager.SOUND.CANNON_1 : CharAudioManager.SOUND.CANNON_2 );
		}
		else _ball.SetPathMoveTime();
	}

	void FollowBall()
	{
		Vector3 pos;
		// Before firing, the runner is pinned to the launcher's character root.
		if( !_isBallFired ) pos = _ball.launcherCharRoot.transform.position;
		else if( !_ball.IsEndPathMovingInTime() ) pos = _ballOrigin + _ball.GetPathValueInTime( _ball.GetLauncherIndex(), 0 );
		else
		{
			// Leaves the path along its end direction.
			double angle = _ball.GetPathEndAngle( _ball.GetLauncherIndex() ) * System.Math.PI / 180;
			// Leaves upward at JUMP scaled by the sine of the end angle, and faces by the cosine.
			// 60° gives about 14.7 up, facing right; 120° faces left. Position is not set on this
			// frame.
			_vy = (float)System.Math.Sin( angle ) * JUMP;
			Flip( (float)System.Math.Cos( angle ) );
			_ball = null;
			return;
		}
		x = pos.x;
		y = pos.y;
	}

	public bool IsJumpedJumpingBall( JumpingBall ball_p ) { return _jumpedBalls.Contains( ball_p ); }
	public void AddJumpedJumpingBall( JumpingBall ball_p ) { _jumpedBalls.Add( ball_p ); }

	public void RappelGrab( Rappel rappel_p, float dir_p )
	{
		_rappel = rappel_p;
		isRappelGrab = true;
		// The wire sets y every frame from now on, so the vertical velocity is reset.
		_vy = 0;
		Flip( dir_p );
		AudioManager.PlaySound( CharAudioManager.SOUND.RAPPEL );
	}

	public void RappelUnGrab()
	{
		isRappelGrab = false;
		_rappel = null;
	}

	public void AddGrabLadderCount() { _ladderNum ++; }

	public void RemoveGrabLadderCount()
	{
		// Never goes below zero, even if exits outnumber entries.
		if( _ladderNum > 0 ) _ladderNum --;
	}

	public void AddGravityAccelZone( GravityAccelerator zone_p )
	{
		// Duplicates are ignored, so one Remove always takes a zone out.
		if( !_gravityZones.Contains( zone_p ) ) _gravityZones.Add( zone_p );
	}

	public void RemoveGravityAccelZone( GravityAccelerator zone_p ) { _gravityZones.Remove( zone_p ); }

	/// <summary>
	/// The equipped pet's skill, when it has this trigger: a shield, or one more life.
	/// </summary>
	public void CheckPetSkillActive( string skillCode_p )
	{
		if( Pet.instance == null || Pet.instance.skillCode != skillCode_p ) return;
		// Only a skill equal to the given code acts. A code beginning with SHIELD gives a shield;
		// any other gives one life.
		if( skillCode_p.StartsWith( "SHIELD" ) ) itemStatusManager.isShield = true;
		else AddLife( 1 );
	}

	public int GetLifeNum() { return _life; }

	public float GetEnergyNum() { return 0; }

	public void AddLife( int num_p )
	{
		_life += num_p;
		// Raises the maximum when it is exceeded: 3/3 plus 1 shows 4/4.
		if( _life > _maxLife ) _maxLife = _life;
		UIMainGame.instance.SetLife( _life, _maxLife );
	}

	/// <summary>
	/// A shield takes the hit; otherwise a life is lost, and with none left (after a potion) the
	/// continue popup opens.
	/// </summary>
	public void Damage( string reason_p )
	{
		PlayerInfo.lastDamageReason = reason_p;
		// Invincibility starts even when the shield takes the hit. The state is not checked here,
		// so callers use IsDamagable.
		_timeInvincible = Time.time + 1.5f;
		if( itemStatusManager.isShield )
		{
			itemStatusManager.isShield = false;
		}
		else
		{
			_life --;
			if( _life <= 0 && itemStatusManager.isPotion )
			{
				itemStatusManager.isPotion = false;
				// A potion turns the last life into one more, and it is used up. The damage sound
				// still plays.
				_life = 1;
			}
			// Random.Range with integers excludes its upper bound, so this picks one of four
			// sounds starting at DAMAGE_1.
			AudioManager.PlaySound( CharAudioManager.SOUND.DAMAGE_1 + Random.Range( 0, 4 ) );
			if( _life <= 0 ) PreDie();
		}
		UIMainGame.instance.RefreshAll();
	}

	void PreDie()
	{
		_state = STATE.PREDIE;
		_life = 0;
		UIMainGame.instance.SetLife( 0, _maxLife );
		// The first flag allows a continue while revives remain. The second also needs ads to be
		// ready.
		UIMainGame.instance.popupContinue.Open( _reviveNum < MAX_REVIVE, _reviveNum < MAX_REVIVE && StandaloneManager.instance.IsAdsReady() );
	}

	public void ResetReviveNum() { _reviveNum = 0; }

	/// <summary>
	/// Back to the last checkpoint (the start point before any), with what was collected since
	/// restored; the next touch runs again.
	/// </summary>
	public void ReviveFromCheckPoint()
	{
		_reviveNum ++;
		StageManager.instance.continueNum ++;
		// A number above zero means a checkpoint has been reached. Otherwise the stage start point
		// and the facing from SetReady are used.
		bool isChecked = CheckPoint.lastCheckPointNum > 0;
		Vector2 pos = isChecked ? CheckPoint.GetLastCheckPointPos() : (Vector2)Stage.startPoint.transform.position;
		x = pos.x;
		y = pos.y;
		Flip( isChecked ? CheckPoint.GetLastCheckPointDir() : _startDir );
		nowPlayingStage.SetDisTanceGuideIndex( isChecked ? CheckPoint.GetLastCheckPointDistanceGuideIndex() : 0 );
		CheckPoint.ResetEnvironmentsBeforeChecked();
		// Ball, rappel and stored velocities are cleared, so the new life starts standing still.
		_vy = _airVX = _flipReservation = 0;
		_ball = null;
		RappelUnGrab();
		_deathY = y - 30;
		_timeInvincible = Time.time + 1.5f;
		_life = _maxLife;
		// READY waits for a touch, as at the start of the stage. The lives are refilled and 1.5 s
		// of invincibility is given.
		_state = STATE.READY;
		RenderPos();
		UIMainGame.instance.RefreshAll();
		UIMainGame.instance.ShowTouchGuid();
	}

	public void ReviveFromCheckPointByAds() { ReviveFromCheckPoint(); }

	public void StartDieProcess()
	{
		// Repeated calls send the finish only once.
		if( _state == STATE.DIE ) return;
		_state = STATE.DIE;
		PlayerInfo.lastPlayGrade = 0;
		StageManager.instance.SendFinish( false, PlayerInfo.stageType );
	}

	public void Complete()
	{
		if( _state == STATE.COMPLETE ) return;
		_state = STATE.COMPLETE;
		// The grade is taken at the moment of completion, before the delay.
		PlayerInfo.lastPlayGrade = StageManager.instance.GetScoreGrade();
		StartCoroutine( CompleteProcess() );
	}

	/// <summary>
	/// The result is sent once the end zone's box and coin show (2 seconds) has played.
	/// </summary>
	IEnumerator CompleteProcess()
	{
		yield return new WaitForSeconds( 3 );
		StageManager.instance.SendFinish( true, PlayerInfo.stageType );
	}
}
