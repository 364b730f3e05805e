/*
 * Runs the end-of-stage goal. Start caches the box and coin holders' rotations, hides the ad panel
 * and starts a loop that rechecks that panel once per second. When the END collider is touched by
 * a player who is neither dead nor pre-dead, the player is completed, the camera is locked here,
 * the effect sequence starts and a coroutine plays the grade reward. MSG_RefreshTheme shows only
 * the panel for the given theme.
 */
using UnityEngine;
using System.Collections;

public class EndZone : HurdleBase
{
    public GameObject completeGoldSource;

    public GameObject[] boxes;
    public GameObject[] coins;

    public GameObject aniBody;

    public GameObject boxBody;

    public GameObject coinBody;

    public EffectSequencer effectSequencer;

    public GameObject[] panelsByTheme;

    public GameObject pnlAdMonster;

    /// <summary>
    /// Cached in Start so GoldRushProcess can zero the holders while spawning and restore them
    /// afterwards.
    /// </summary>
    private Vector3 boxRotations;
    private Vector3 coinRotations;

    private int _grade;

    void Start()
    {
        boxRotations = boxBody.transform.eulerAngles;
        coinRotations = coinBody.transform.eulerAngles;

        if (pnlAdMonster != null)
        {
            pnlAdMonster.gameObject.SetActive(false);
        }

        // Stopping by name first keeps only one copy of the string-started loop running.
        base.StopCoroutine("UpdateProcess");
        base.StartCoroutine("UpdateProcess");
    }

    IEnumerator UpdateProcess()
    {
        // 한프레임 쉬어줌
        yield return null;

        while (true)
        {
            // The panel shows only while every condition holds; otherwise it is hidden, so changes
            // in grade or ad removal take effect within a second.
            if ((pnlAdMonster != null) && (StandaloneManager.instance != null)
                && (StandaloneManager.instance.IsAdNonRewardCondition(PlayerInfo.stageNumber, StageManager.instance.GetScoreGrade()))
                && (StandaloneManager.instance.IsRemovedAds() == false))
            {
                pnlAdMonster.gameObject.SetActive(true);
            }
            else if (pnlAdMonster != null)
            {
                pnlAdMonster.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1);
        }
    }

    void MSG_RefreshTheme(int themeNum_p)
    {
        for (int i=0; i<panelsByTheme.Length; ++i)
        {
            panelsByTheme[i].gameObject.SetActive (false);
        }

        // No range check here: themeNum_p must be 0 to Length-1, or this throws after every panel
        // has already been hidden.
        panelsByTheme[themeNum_p].SetActive (true);
    }

    public override void OnEnterFieldCollider(FieldCollider.TYPE type_p)
    {
        if (type_p == FieldCollider.TYPE.END)
        {
            // 팻말에 닿으면 게임 클리어
            if ( Player.instance.IsDie() )	return;
            if ( Player.instance.IsPreDie() )	return;
            Player.instance.Complete();

            StartGoldRush();

            CameraTracker.SetCameraLockPos(gameObject.transform.position);

            effectSequencer.StartSequence();
        }
    }

    void SetCompleteGrade()
    {
        _grade = StageManager.instance.GetScoreGrade();
    }

    void StartGoldRush()
    {
        StartCoroutine(GoldRushProcess());
    }

    IEnumerator GoldRushProcess()
    {
        // 별 평가
        SetCompleteGrade();

        // With the holder unrotated, the spawned object's world rotation becomes its local
        // rotation; restoring the holder afterwards turns the child along with it.
        boxBody.transform.eulerAngles = Vector3.zero;
        coinBody.transform.eulerAngles = Vector3.zero;

        // The integer Range excludes the max, so this yields 0 or 1 to pick one of two clip
        // variants.
        int random = UnityEngine.Random.Range(0, 2);
        // Grades 1 to 3 share one pair of clips and 4 and 5 each have their own; any other grade
        // plays no clear sound.
        if (_grade <= 3)
        {
            if (random == 0)
                AudioManager.PlaySound(CharAudioManager.SOUND.CLEAR3_1);
            else
                AudioManager.PlaySound(CharAudioManager.SOUND.CLEAR3_2);
        }
        else if (_grade <= 4)
        {
            if (random == 0)
                AudioManager.PlaySound(CharAudioManager.SOUND.CLEAR4_1);
            else
                AudioManager.PlaySound(CharAudioManager.SOUND.CLEAR4_2);
        }
        else if (_grade == 5)
        {
            if (random == 0)
                AudioManager.PlaySound(CharAudioManager.SOUND.CLEAR5_1);
            else
                AudioManager.PlaySound(CharAudioManager.SOUND.CLEAR5_2);
        }

        // Grade is 1-based, so grade 3 picks boxes[2]; the grade must be between 1 and the array
        // length.
        GameObject box = Instantiate(boxes[_grade - 1]) as GameObject;
        box.transform.parent = boxBody.transform;
        box.transform.localPosition = Vector3.zero;
        box.transform.localScale = boxBody.transform.localScale;

        Animation boxAni = box.GetComponent<Animation>();
        boxAni.Play("birth");

        GameObject coin = Instantiate(coins[_grade - 1]) as GameObject;
        coin.transform.parent = coinBody.transform;
        coin.transform.localPosition = Vector3.zero;

        ParticleSystem[] coinParticles = coin.GetComponentsInChildren<ParticleSystem>();

        boxBody.transform.eulerAngles = boxRotations;
        coinBody.transform.eulerAngles = coinRotations;

        // After the objects spawn, the treasure sound plays at 0.8 s and the finale at 2.0 s.
        yield return new WaitForSeconds(.8f);

        switch (_grade)
        {
        case 1:
            AudioManager.PlaySound(AudioManager.SOUND.TREASURE_1);
            break;
        case 2:
            AudioManager.PlaySound(AudioManager.SOUND.TREASURE_2);
            break;
        case 3:
            AudioManager.PlaySound(AudioManager.SOUND.TREASURE_3);
            break;
        case 4:
            AudioManager.PlaySound(AudioManager.SOUND.TREASURE_4);
            break;
        case 5:
            AudioManager.PlaySound(AudioManager.SOUND.TREASURE_5);
            break;
        }

        yield return new WaitForSeconds(1.2f);

        // The particles were gathered at spawn but start only now, together with the box's death
        // animation.
        boxAni.Play("death");
        for (int i = 0; i < coinParticles.Length; ++i)
        {
            coinParticles[i].Play();
        }
    }
}
