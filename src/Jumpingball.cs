/*
 * Turns a trigger hit by the player's body into either a fixed jump impulse or a hand-off of the
 * player to a path-following move, and can act as a cannon that aims along stored paths. Up to
 * four point lists with per-path durations are kept here, and GetPathValueInTime interpolates a
 * position along one of them from the clock started by SetPathMoveTime. In launcher mode,
 * OnTriggerEnter2D puts the object into START, and Update then turns the cannon towards each
 * path's start angle and can slide it back and forth between two points. LauncherFire returns it
 * to IDLE and starts the path clock, and MSG_Reset or Init rearm it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpingBall : HurdleBase {
    /// <summary>
    /// JUMP applies jumpPowerX and jumpPowerY to the player directly. PATH passes this object to
    /// the player through JumpingBallStart, and for a launcher it also starts the cannon's rotation
    /// and movement schedule.
    /// </summary>
    public enum JUMP_TYPE {
        JUMP,
        PATH
    }

    public JUMP_TYPE jumpType;
    /// <summary>
    /// The four path slots are chosen by an index from 0 to 3 in AddPath, GetPath, GetPathValue and
    /// ClearPath, and the launcher's current index chooses the slot that aims the cannon.
    /// </summary>
    public List<Vector3> path = new List<Vector3>();
    public List<Vector3> path1 = new List<Vector3>();
    public List<Vector3> path2 = new List<Vector3>();
    public List<Vector3> path3 = new List<Vector3>();
    /// <summary>
    /// Used only by GetAutoPathTime, so it changes a path's duration only when that path has no
    /// explicit time set.
    /// </summary>
    public float pathDistance = 2;
    /// <summary>
    /// A value of 0 in any of these four times makes GetPathTime fall back to GetAutoPathTime for
    /// that slot.
    /// </summary>
    public float pathTime0;
    public float pathTime1;
    public float pathTime2;
    public float pathTime3;
    public float jumpPowerX = 10;
    public float jumpPowerY = 10;
    public bool isLauncher;
    public GameObject launcherObject;
    public GameObject aniBody;
    public SkeletonAnimation jumpingballAni;
    public SkeletonAnimation launcherAni;
    public SkeletonAnimation[] jumpingBallsByTheme;
    public SkeletonAnimation[] cannonsByTheme;
    public EffectLoader[] cannonsEffectSparkByTheme;
    public EffectLoader cannonsEffectShoot;
    public bool isLauncherRotateLoop;
    /// <summary>
    /// A value above 1 turns on cannon rotation in Update and selects cannon variant 2 in Init.
    /// Rotation steps the index through 0 up to this value minus one.
    /// </summary>
    public int launcherTotalIndexNum = 1;
    public float launcherRotateTime;
    public bool isLauncherMoving;
    public float delaySecBeforeStart;
    public float moveDx;
    public float moveDy;
    public bool isUseDefaultAngle;
    public float defaultAngle;
    /// <summary>
    /// These are offsets from the object's position at the moment Init runs, and Init turns them
    /// into world endpoints stored in _moveWorldPosStart and _moveWorldPosEnd.
    /// </summary>
    public Vector3 movePosStart = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 movePosEnd = new Vector3(5.0f, 0.0f, 0.0f);
    public float moveSec = 1;
    public float moveWaitSec = 0.5f;
    public bool isJumpingBallAutoAngle = true;
    public EffectLoader eff;
    public GameObject launcherCharRoot;

    /// <summary>
    /// Step added to launcherIndex on each rotation, either +1 or -1. It flips only in the
    /// non-looping back-and-forth mode.
    /// </summary>
    int _launcherAngleDir = 1;
    private int launcherIndex = 0;
    /// <summary>
    /// OnTriggerEnter2D ignores hits until Time.time passes this value, which LauncherFire sets 0.2
    /// s ahead.
    /// </summary>
    private float _timeHitLock;
    private float _timeLauncherNextRotate;
    private int _launcherNowIndex;
    private float _launcherTargetAngle;

    /// <summary>
    /// Update compares these timestamps against _timeLauncherMoving, not against Time.time.
    /// </summary>
    private float _timeStartLauncherMove;
    private float _timeElapsedLauncherMove;
    private float _timeNextPosLauncherMove;
    private float _timeDelayLauncherMove;
    private Vector3 _moveWorldPosStart;
    private Vector3 _moveWorldPosEnd;
    private float _launcherMoveDir = 1;
    private bool _isLauncherMoveWait;
    /// <summary>
    /// Grows only in Update while status is START, so all launcher rotation and movement timing
    /// stands still while the object is IDLE.
    /// </summary>
    private float _timeLauncherMoving;

    void Start() {
        Init();
    }

    /// <summary>
    /// Rearms the object: status returns to IDLE, and _isFirst makes the next PATH hit rebuild the
    /// rotation and movement schedule. launcherIndex and _timeLauncherMoving are not reset here.
    /// </summary>
    void MSG_Reset() {
        _isFirst = true;
        _timeStartLauncherMove = Time.time;
        _launcherMoveDir = 1;
        status = TYPE.IDLE;
        if (isUseDefaultAngle) {
            SetLauncherObjectRotate(defaultAngle);
        } else {
            SetLauncherObjectRotate(GetPathStartAngle(0));
        }
    }

    /// <summary>
    /// themeNum_p must be a valid index into jumpingBallsByTheme. All themed balls are hidden, the
    /// chosen one is shown, and Init then reapplies the launcher or ball setup.
    /// </summary>
    void MSG_RefreshTheme(int themeNum_p) {
        for (int i = 0; i < jumpingBallsByTheme.Length; i++) {
            jumpingBallsByTheme[i].gameObject.SetActive(false);
        }

        jumpingballAni = jumpingBallsByTheme[themeNum_p];
        jumpingballAni.gameObject.SetActive(true);
        Init();
    }

    /// <summary>
    /// Every cannon variant is hidden first, so exactly one is shown again later and only in
    /// launcher mode.
    /// </summary>
    void Init() {
        base.Init();

        status = TYPE.IDLE;

        for (int i = 0; i < cannonsByTheme.Length; i++) {
            cannonsByTheme[i].gameObject.SetActive(false);
        }

        if (isLauncher) {
            launcherObject.SetActive(true);

            if (jumpingballAni != null) {
                jumpingballAni.gameObject.SetActive(false);
            }


            if (isUseDefaultAngle) {
                SetLauncherObjectRotate(defaultAngle);
            } else {
                SetLauncherObjectRotate(GetPathStartAngle(0));
            }

            _timeStartLauncherMove = Time.time;
            _timeElapsedLauncherMove = 0;
            _timeNextPosLauncherMove = 0;
            // World endpoints are the local offsets plus the current position, so moving the
            // object before Init moves its whole track with it.
            _moveWorldPosStart = new Vector3(movePosStart.x + transform.position.x, movePosStart.y + transform.position.y,
                movePosStart.z + transform.position.z);
            _moveWorldPosEnd = new Vector3(movePosEnd.x + transform.position.x, movePosEnd.y + transform.position.y,
                movePosEnd.z + transform.position.z);
            moveDx = movePosEnd.x - movePosStart.x;
            moveDy = movePosEnd.y - movePosStart.y;
            _launcherMoveDir = 1;

            // Rotation takes precedence over movement: a launcher with several paths uses variant
            // 2 even when isLauncherMoving is set.
            if (launcherTotalIndexNum > 1) {
                launcherAni = cannonsByTheme[2];
                cannonsEffectSparkByTheme[2].PlayAbs();
            } else if (isLauncherMoving) {
                launcherAni = cannonsByTheme[1];
                cannonsEffectSparkByTheme[1].PlayAbs();
            } else {
                launcherAni = cannonsByTheme[0];
                cannonsEffectSparkByTheme[0].PlayAbs();
            }

            launcherAni.gameObject.SetActive(true);
            launcherAni.state.SetAnimation(0, "idle", true);
            launcherAni.timeScale = 1;
        } else {
            if (launcherObject != null) {
                launcherObject.SetActive(false);
            }
            if (jumpingballAni != null) {
                jumpingballAni.gameObject.SetActive(true);
                jumpingballAni.state.SetAnimation(0, "idle", true);

                // Orients the ball body along path 0 when that option is on, through a coroutine
                // rather than immediately.
                if (isJumpingBallAutoAngle) {
                    StartCoroutine(AutoAngleProcess());
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s and then points aniBody along path 0's start angle.
    /// </summary>
    IEnumerator AutoAngleProcess() {
        yield return new WaitForSeconds(0.1f);
        SetJumpingBallObjectRotate(GetPathStartAngle(0));
    }

    /// <summary>
    /// Any index outside 0 to 3 is ignored and adds nothing.
    /// </summary>
    public void AddPath(int index_p, Vector3 vec_p) {
        switch (index_p) {
            case 0:
                path.Add(vec_p);
                break;
            case 1:
                path1.Add(vec_p);
                break;
            case 2:
                path2.Add(vec_p);
                break;
            case 3:
                path3.Add(vec_p);
                break;
        }
    }

    /// <summary>
    /// Any index outside 0 to 3 falls back to path 0.
    /// </summary>
    public List<Vector3> GetPath(int index_p) {
        switch (index_p) {
            case 0:
                return path;
            case 1:
                return path1;
            case 2:
                return path2;
            case 3:
                return path3;
        }

        return path;
    }

    /// <summary>
    /// Scratch fields reused on every call to avoid new allocations. The Vector3 return value is a
    /// struct, so each caller receives its own copy.
    /// </summary>
    Vector3 _returnValue_GetPathValueInTime = new Vector3();
    float _rate_GetPathValueInTime;
    float _dIndex_GetPathValueInTime;
    float _dx_GetPathValueInTime;
    float _dy_GetPathValueInTime;
    int _maxIndex_GetPathValueInTime;
    int _nowIndex_GetPathValueInTime;

    List<Vector3> _tmpPath;

    /// <summary>
    /// Throws if valueIndex_p is outside the chosen list, and unknown slot indices read from path
    /// 0.
    /// </summary>
    public Vector3 GetPathValue(int index_p, int valueIndex_p) {
        switch (index_p) {
            case 0:
                return path[valueIndex_p];
            case 1:
                return path1[valueIndex_p];
            case 2:
                return path2[valueIndex_p];
            case 3:
                return path3[valueIndex_p];
        }

        return path[valueIndex_p];
    }

    /// <summary>
    /// Finds a position from the time elapsed since SetPathMoveTime, using the duration of the
    /// launcher's current index. The elapsed time is mapped onto a fractional point index, then
    /// blended linearly between that point and the next one.
    /// </summary>
    public Vector3 GetPathValueInTime(int index_p, float time_p) {
        switch (index_p) {
            case 0:
                _tmpPath = path;
                break;
            case 1:
                _tmpPath = path1;
                break;
            case 2:
                _tmpPath = path2;
                break;
            case 3:
                _tmpPath = path3;
                break;
            default:
                _tmpPath = path;
                break;
        }

        UpdateElapsedTime();
        _maxIndex_GetPathValueInTime = _tmpPath.Count - 1;
        // Example: 5 points give maxIndex 4. With a duration of 1 s and 0.6 s elapsed, the rate is
        // 4 × 0.6 = 2.4. After the time has run out, the rate is clamped to 4.
        _rate_GetPathValueInTime = _maxIndex_GetPathValueInTime * (_timeFireElapsed / GetPathTime(GetLauncherIndex()));

        if (_rate_GetPathValueInTime > _maxIndex_GetPathValueInTime) {
            _rate_GetPathValueInTime = _maxIndex_GetPathValueInTime;
        }

        // For a rate of 2.4, the index is 2 and the fraction is 0.4, so the result is point 2 plus
        // 0.4 of the step from point 2 to point 3.
        _nowIndex_GetPathValueInTime = Mathf.FloorToInt(_rate_GetPathValueInTime);
        _dIndex_GetPathValueInTime = _rate_GetPathValueInTime - _nowIndex_GetPathValueInTime;

        // Every segment is blended. At the last point the raw point is returned.
        if (_nowIndex_GetPathValueInTime >= 0 && _nowIndex_GetPathValueInTime < _maxIndex_GetPathValueInTime) {
            _dx_GetPathValueInTime = _dIndex_GetPathValueInTime *
                                     (_tmpPath[_nowIndex_GetPathValueInTime + 1].x -
                                      _tmpPath[_nowIndex_GetPathValueInTime].x);
            _dy_GetPathValueInTime = _dIndex_GetPathValueInTime *
                                     (_tmpPath[_nowIndex_GetPathValueInTime + 1].y -
                                      _tmpPath[_nowIndex_GetPathValueInTime].y);
        } else {
            _dx_GetPathValueInTime = 0;
            _dy_GetPathValueInTime = 0;
        }

        _returnValue_GetPathValueInTime.x = _tmpPath[_nowIndex_GetPathValueInTime].x + _dx_GetPathValueInTime;
        _returnValue_GetPathValueInTime.y = _tmpPath[_nowIndex_GetPathValueInTime].y + _dy_GetPathValueInTime;
        // z is not interpolated and is taken from the lower point.
        _returnValue_GetPathValueInTime.z = _tmpPath[_nowIndex_GetPathValueInTime].z;

        return _returnValue_GetPathValueInTime;
    }

    /// <summary>
    /// Any index outside 0 to 3 clears nothing.
    /// </summary>
    public void ClearPath(int index_p) {
        switch (index_p) {
            case 0:
                path.Clear();
                break;
            case 1:
                path1.Clear();
                break;
            case 2:
                path2.Clear();
                break;
            case 3:
                path3.Clear();
                break;
        }
    }

    /// <summary>
    /// Duration grows with the number of points. Example: 10 points with pathDistance 2 give 10 × 2
    /// / 10 × 0.34 = 0.68 s.
    /// </summary>
    public float GetAutoPathTime(int index_p) {
        return GetPath(index_p).Count * pathDistance / 10 * 0.34f;
    }

    /// <summary>
    /// Indices outside 0 to 3 match no case and keep the value left in _tmpPathTime by the previous
    /// call.
    /// </summary>
    public float GetPathTime(int index_p) {
        switch (index_p) {
            case 0:
                _tmpPathTime = pathTime0;
                break;
            case 1:
                _tmpPathTime = pathTime1;
                break;
            case 2:
                _tmpPathTime = pathTime2;
                break;
            case 3:
                _tmpPathTime = pathTime3;
                break;
        }

        if (_tmpPathTime == 0) {
            _tmpPathTime = GetAutoPathTime(index_p);
        }

        return _tmpPathTime;
    }

    /// <summary>
    /// A zero or negative time is replaced by the auto time, so a stored time is never at or below
    /// zero.
    /// </summary>
    public void SetPathTime(int index_p, float time_p) {
        if (time_p <= 0) {
            time_p = GetAutoPathTime(index_p);
        }

        switch (index_p) {
            case 0:
                pathTime0 = time_p;
                break;
            case 1:
                pathTime1 = time_p;
                break;
            case 2:
                pathTime2 = time_p;
                break;
            case 3:
                pathTime3 = time_p;
                break;
        }
    }

    float _tmpPathTime;
    List<Vector3> tmpPath;
    float _tmpRate;

    private float _timeFireStart;
    private float _timeFireEnd;
    private float _timeFireElapsed;

    /// <summary>
    /// Starts the path clock that GetPathValueInTime and IsEndPathMovingInTime read. The duration
    /// comes from the current launcher index.
    /// </summary>
    public void SetPathMoveTime() {
        _timeFireStart = Time.time;
        _timeFireEnd = _timeFireStart + GetPathTime(GetLauncherIndex());
        _timeFireElapsed = 0;
    }

    /// <summary>
    /// Becomes true once the duration has passed. Before any call to SetPathMoveTime, the end time
    /// is 0, so it is already true.
    /// </summary>
    public bool IsEndPathMovingInTime() {
        return _timeFireEnd <= Time.time;
    }

    /// <summary>
    /// GetPathValueInTime calls this itself, so callers do not need to call it first.
    /// </summary>
    public void UpdateElapsedTime() {
        _timeFireElapsed = Time.time - _timeFireStart;
    }

    /// <summary>
    /// Returns degrees, measured from point 0 towards point 1, 2 or 3, whichever is the furthest
    /// available of these. Example: point 0 at (0,0) and point 3 at (1,1) give 45. A path with
    /// fewer than 2 points gives 0.
    /// </summary>
    public float GetPathStartAngle(int index_p) {
        tmpPath = GetPath(index_p);
        if (tmpPath.Count <= 1) {
            return 0;
        }

        if (tmpPath.Count <= 2) {
            return Mathf.Atan2(tmpPath[1].y - tmpPath[0].y, tmpPath[1].x - tmpPath[0].x) * Mathf.Rad2Deg;
        }

        if (tmpPath.Count <= 3) {
            return Mathf.Atan2(tmpPath[2].y - tmpPath[0].y, tmpPath[2].x - tmpPath[0].x) * Mathf.Rad2Deg;
        }

        return Mathf.Atan2(tmpPath[3].y - tmpPath[0].y, tmpPath[3].x - tmpPath[0].x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Returns the angle from the second-to-last point to the last point for a 2-point path.
    /// Otherwise it uses the third-to-last point, which smooths the final direction. A path with
    /// fewer than 2 points gives 0.
    /// </summary>
    public float GetPathEndAngle(int index_p) {
        tmpPath = GetPath(index_p);
        if (tmpPath.Count <= 1) {
            return 0;
        }

        if (tmpPath.Count <= 2) {
            return Mathf.Atan2(tmpPath[tmpPath.Count - 1].y - tmpPath[tmpPath.Count - 2].y,
                tmpPath[tmpPath.Count - 1].x - tmpPath[tmpPath.Count - 2].x) * Mathf.Rad2Deg;
        }

        return Mathf.Atan2(tmpPath[tmpPath.Count - 1].y - tmpPath[tmpPath.Count - 3].y,
            tmpPath[tmpPath.Count - 1].x - tmpPath[tmpPath.Count - 3].x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// All launcher motion runs only while status is START, which a PATH hit sets and LauncherFire
    /// clears.
    /// </summary>
    void Update() {
        if (isLauncher) {
            if (status == TYPE.START) {
                _timeLauncherMoving += Time.deltaTime;
                // On each rotation tick, the sound plays and the next tick is scheduled
                // launcherRotateTime later on the moving clock.
                if (_timeLauncherNextRotate < _timeLauncherMoving) {
                    if (launcherTotalIndexNum > 1) {
                        AudioManager.PlaySound(AudioManager.SOUND.GUN_ROTATE);
                        _timeLauncherNextRotate = _timeLauncherMoving + launcherRotateTime;
                        launcherIndex += _launcherAngleDir;
                        if (isLauncherRotateLoop) {
                            if (launcherIndex >= launcherTotalIndexNum) {
                                launcherIndex = 0;
                            }
                        } else {
                            // Back-and-forth mode: with 3 paths, index 2 steps to 3, which is
                            // turned into 1 with the direction reversed. Stepping down to -1
                            // likewise turns into 1 going up. Index 0 and the top index therefore
                            // each get a single tick, with no repeat at the ends.
                            if (launcherIndex >= launcherTotalIndexNum) {
                                _launcherAngleDir = -1;
                                launcherIndex -= 2;
                            } else if (launcherIndex <= -1) {
                                _launcherAngleDir = 1;
                                launcherIndex += 2;
                            }
                        }
                    }
                    
                }
                // Runs every frame, even between rotation ticks, so the cannon always faces the
                // start of the current path.
                SetLauncherObjectRotate(GetPathStartAngle(launcherIndex));

                if (isLauncherMoving) {
                    // One leg has finished, or one wait has finished, and the start delay has
                    // passed.
                    if (_timeNextPosLauncherMove < _timeLauncherMoving && _timeDelayLauncherMove < _timeLauncherMoving) {
                        // The wait has ended, so a new leg of moveSec starts from the endpoint
                        // already reached.
                        if (_isLauncherMoveWait) {
                            _isLauncherMoveWait = false;
                            _timeNextPosLauncherMove = _timeLauncherMoving + moveSec;
                            _timeStartLauncherMove = _timeLauncherMoving;
                            AudioManager.PlaySound(AudioManager.SOUND.GUN_MOVE);
                        } else {
                            // With no wait time, the next leg starts at once. Otherwise the cannon
                            // rests for moveWaitSec before moving again.
                            if (moveWaitSec <= 0) {
                                _isLauncherMoveWait = false;
                                _timeNextPosLauncherMove = _timeLauncherMoving + moveSec;
                                _timeStartLauncherMove = _timeLauncherMoving;
                                AudioManager.PlaySound(AudioManager.SOUND.GUN_MOVE);
                            } else {
                                _isLauncherMoveWait = true;
                                _timeNextPosLauncherMove = _timeLauncherMoving + moveWaitSec;
                            }

                            // Snaps the cannon exactly onto the endpoint just reached and reverses
                            // the direction for the next leg.
                            if (_launcherMoveDir > 0) {
                                _launcherMoveDir = -1;
                                worldX = _moveWorldPosEnd.x;
                                worldY = _moveWorldPosEnd.y;
                                RenderWorldPos();
                            } else {
                                _launcherMoveDir = 1;
                                worldX = _moveWorldPosStart.x;
                                worldY = _moveWorldPosStart.y;
                                RenderWorldPos();
                            }
                        }
                    } else if (_isLauncherMoveWait == false) {
                        _timeElapsedLauncherMove = _timeLauncherMoving - _timeStartLauncherMove;
                        // The rate is clamped to 0..1, so the cannon holds at its start point
                        // during the start delay. For example, moveSec 1 and 0.5 s elapsed puts
                        // the cannon halfway. Moving backwards subtracts the span from the end point.
                        _tmpRate = Mathf.Clamp01(_timeElapsedLauncherMove / moveSec);

                        if (_launcherMoveDir > 0) {
                            worldX = _moveWorldPosStart.x + moveDx * _tmpRate * _launcherMoveDir;
                            worldY = _moveWorldPosStart.y + moveDy * _tmpRate * _launcherMoveDir;
                            RenderWorldPos();
                        } else if (_launcherMoveDir < 0) {
                            worldX = _moveWorldPosEnd.x + moveDx * _tmpRate * _launcherMoveDir;
                            worldY = _moveWorldPosEnd.y + moveDy * _tmpRate * _launcherMoveDir;
                            RenderWorldPos();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the launcher's START phase, so Update stops rotating and moving it. It also starts the
    /// path clock for the current index and plays the shoot animation at double speed.
    /// </summary>
    public void LauncherFire() {
        if (isLauncher) {
            status = TYPE.IDLE;
            _timeHitLock = Time.time + 0.2f;
            SetPathMoveTime();
            launcherAni.state.SetAnimation(0, "shoot", false);
            launcherAni.timeScale = 2;
            cannonsEffectShoot.PlayAbs();
        }
    }

    public int GetLauncherIndex() {
        return launcherIndex;
    }

    /// <summary>
    /// Set back to true only by MSG_Reset. It makes only the first PATH hit after a reset build the
    /// launcher schedule.
    /// </summary>
    bool _isFirst = true;

    /// <summary>
    /// Identity rotation. Both setters reset to it before rotating, so the angles they apply are
    /// absolute and do not add up.
    /// </summary>
    Quaternion _angleBase = new Quaternion(0, 0, 0, 1);
    private void ResetLauncherAngle() {
        launcherObject.gameObject.transform.rotation = _angleBase;
    }

    Vector3 _tmpRotateVec = new Vector3();
    /// <summary>
    /// Leaves the launcher at exactly angle_p degrees around Z. _tmpRotateVec is shared with the
    /// ball setter, and its x and y stay 0.
    /// </summary>
    private void SetLauncherObjectRotate(float angle_p) {
        ResetLauncherAngle();
        _tmpRotateVec.z = angle_p;
        launcherObject.transform.Rotate(_tmpRotateVec);
    }

    private void ResetJumpingBallAngle() {
        aniBody.gameObject.transform.rotation = _angleBase;
    }

    private void SetJumpingBallObjectRotate(float angle_p) {
        ResetJumpingBallAngle();
        _tmpRotateVec.z = angle_p;
        aniBody.transform.Rotate(_tmpRotateVec);
    }

    /// <summary>
    /// A hit counts only when it comes from the player's body, the hit lock has expired, the player
    /// is alive and the object is IDLE. The IDLE check blocks repeated triggering while START.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col_p) {
        if (col_p.name == PLAYER_BODYNAME) {
            if (_timeHitLock < Time.time) {
                if (Player.instance.IsLive() == true) {
                    if (status == TYPE.IDLE) {
                        status = TYPE.START;
                        switch (jumpType) {
                            case JUMP_TYPE.JUMP:
                                // The pet skill check and the registration happen once per ball
                                // for each player record, while the jump itself happens on every
                                // accepted hit.
                                if (!Player.instance.IsJumpedJumpingBall(this)) {
                                    Player.instance.CheckPetSkillActive("HP_PLUS_AT_JUMPINGBALL");
                                    Player.instance.AddJumpedJumpingBall(this);
                                }

                                // For JUMP, status stays START. In this class, only MSG_Reset or
                                // Init return a non-launcher object to IDLE.
                                Player.instance.JumpCustom(jumpPowerX, jumpPowerY);
                                if (jumpingballAni != null) {
                                    jumpingballAni.state.SetAnimation(0, "jump", false);
                                }
                                break;
                            case JUMP_TYPE.PATH:
                                Player.instance.JumpingBallStart(this);
                                if (isLauncher) {
                                    // Delays the first rotation and the first movement by
                                    // delaySecBeforeStart, both measured on the moving clock. It
                                    // also points the cannon back at path 0.
                                    if (_isFirst) {
                                        _isFirst = false;
                                        _timeLauncherNextRotate = _timeLauncherMoving + launcherRotateTime + delaySecBeforeStart;
                                        _timeDelayLauncherMove = _timeLauncherMoving + delaySecBeforeStart;
                                        launcherIndex = 0;
                                        _timeStartLauncherMove = _timeDelayLauncherMove;
                                        _timeElapsedLauncherMove = 0;
                                        _timeNextPosLauncherMove = _timeDelayLauncherMove + moveSec;
                                        _isLauncherMoveWait = false;
                                        SetLauncherObjectRotate(GetPathStartAngle(0));
                                    }
                                } else {
                                    if (!Player.instance.IsJumpedJumpingBall(this)) {
                                        Player.instance.CheckPetSkillActive("HP_PLUS_AT_JUMPINGBALL");
                                        Player.instance.AddJumpedJumpingBall(this);
                                    }

                                    // A non-launcher PATH ball goes straight back to IDLE, so the
                                    // player can trigger it again on the next entry.
                                    status = TYPE.IDLE;
                                    if (jumpingballAni != null) {
                                        jumpingballAni.state.SetAnimation(0, "jump", false);
                                    }

                                    if (eff != null) {
                                        eff.Play();
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
