/*
 * A scene-surviving game-start overlay with a running character and a random tip. SetActive(true)
 * creates the single instance from a prefab if needed and calls StartOpen, which picks a random
 * costume, resets positions, starts a fast run animation and runs StartProcess to play the opening
 * mask and reveal the tip after 0.4 s. SetActive(false) runs RemoveProcess, which after a second
 * sends the character ahead, clears the tip, plays the closing mask, then destroys the character
 * and deactivates the overlay. IsNowLoading reports true from opening until that removal finishes.
 */
using UnityEngine;
using System.Collections;

public class UILoadingProgressGameStart : MonoBehaviour {

    public UILabel lblTip;
    public GameObject playerBody;
    public Animation maskAni;
    public GameObject tip;
    public Camera uicamera;

    public float PET_SCALE = 250.0f;
    /* CHAR2 = pants
     * CHAR1 = jeans
     * CHAR3 = skirt
     * 
     * B > pink eyes
     * C > blue eyes
     * D > brown eyes
     * E > olive eyes
     * 
     * CSTM1B  CSTM2B  CSTM3B  CSTM4B
     * CSTM1C  CSTM2C  CSTM3C  CSTM4C
     * CSTM1D  CSTM2D  CSTM3D  CSTM4D
     * CSTM1E  CSTM2E  CSTM3E  CSTM4E*/
    string[] loadingChars0 = new string[] { "CSTM1B", "CSTM1C", "CSTM1D", "CSTM1E" };
    string[] loadingChars1 = new string[] { "CSTM2B", "CSTM2C", "CSTM2D", "CSTM2E" };
    string[] loadingChars2 = new string[] { "CSTM3B", "CSTM3C", "CSTM3D", "CSTM3E" };
    /// <summary>
    /// The character's offset inside playerBody, reapplied on every opening.
    /// </summary>
    Vector3 _charAniLocalStartPos = new Vector3(350f, 0f, 0f);
    CharacterAnimation charAni;
    /// <summary>
    /// The character's extra speed on top of playerBody's movement. It is 0 while loading and set
    /// to 30 by RemoveProcess, so the character runs ahead during the closing.
    /// </summary>
    float _movingCharSpeed = 0.0f;


    Vector3 _playerBodyLocalStartPos = Vector3.zero;

    public static UILoadingProgressGameStart instance = null;
    static UnityEngine.Object resourceData = null;
    static Vector3 popupPos = new Vector3(-4000f, -1000f, -1000f);



    bool isStartLoading = false;
    public static bool IsNowLoading()
    {
        if (instance != null)
        {
            return instance.isStartLoading;
        }
        return false;
    }




    public static void CreateInstance()
    {
        if (instance == null)
        {
            if (resourceData == null)
            {
                resourceData = Resources.Load("UILoadingProgressGameStart", typeof(UILoadingProgressGameStart));
            }
            instance = Instantiate(resourceData) as UILoadingProgressGameStart;
            instance.gameObject.transform.position = popupPos;

            DontDestroyOnLoad(instance);
        }
    }

    public static void SetActive(bool isView_p)
    {
        SetActive(isView_p, true);
    }

    public static void SetActive(bool isView_p, bool isUseUI_p)
    {
        if (isView_p)
        {
            UILoadingProgressGameStart.CreateInstance();

            instance.StartOpen();
        }
        else
        {
            if (instance != null)
            {
                instance.StartRemove();
            }
        }
    }

    //힌트 제거.
    public static void HideTip()
    {
        if (instance != null)
        {
            instance.tip.SetActive(false);
            instance.lblTip.text = string.Empty;
        }
    }

    void Awake()
    {
        if ((instance == null) ||
            (instance == this))
        {
            instance = this;
            // Captured once, before the first StartOpen, so every opening can reset playerBody,
            // which Update keeps moving.
            _playerBodyLocalStartPos = playerBody.transform.localPosition;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance.isStartLoading = false;
            instance = null;
        }
    }
    void StartOpen()
    {
        isStartLoading = true;
        gameObject.SetActive(true);
        // A removal still pending from an earlier hide must not end this opening.
        StopAllCoroutines();

        // A costume is picked only when no character exists, and RemoveProcess clears charAni, so
        // each full open-and-close cycle gets a new random one. kind is 1 to 3 because the upper
        // bound of integer Random.Range is exclusive.
        if (charAni == null)
        {
            //인형종류 : 1 ~ 3
            int kind = Random.Range(1, 4);
            //색상종류 : B ~ E
            string color = "B";
            switch (Random.Range(0, 4))
            {
                case 0: color = "B"; break;
                case 1: color = "C"; break;
                case 2: color = "D"; break;
                case 3: color = "E"; break;
            }


            charAni = ResourceManager.GetCharacterAnimation("CHAR" + kind ,"CSTM" + kind + color ,true);        
        }

        playerBody.transform.localPosition = _playerBodyLocalStartPos;
        charAni.gameObject.transform.parent = playerBody.transform;
        charAni.gameObject.transform.localPosition = _charAniLocalStartPos;
        charAni.SetAnimation(0, "run", true);
        charAni.SetTimeScale(2.5f);
        _movingCharSpeed = 0.0f;



        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        StartCoroutine(StartProcess());
    }

    IEnumerator StartProcess()
    {
        //로딩마스크 처리.
        maskAni.Play("GameLoadingStart");
        playerBody.SetActive(false);
        tip.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        instance.maskAni.Play("GameLoadingStart");
        yield return new WaitForSeconds(0.3f);

        playerBody.SetActive(true);
        tip.SetActive(true);

        SetTip();
    }

    void SetTip()
    {
        // Integer Range(0, 7) yields 0 to 6. Values 1 to 6 map to TODAY_1 through TODAY_6, and 0
        // falls to the default TODAY_0, so each of the seven keys is equally likely.
        switch (UnityEngine.Random.Range(0, 7))
        {
            #region
            //TODAY_1	제조기에서 아이템을 만들어요
            //TODAY_2	연금술의 힘으로 보물을 모아요
            //TODAY_3	홈을 꾸미면 능력치가 쑥쑥 오른대!
            //TODAY_4	비어있는 아이템 슬롯에서는 강탈의 힘을 써요
            //TODAY_5	옷 맞추면 기분까지 좋아져요.
            //TODAY_6	원은 면적을 가지지 않는답니다
            //TODAY_7	물속에서는 물총이 풍선보다 강해요
            #endregion

            case 1: lblTip.text = TextData.instance.GetText("TODAY_1"); break;
            case 2: lblTip.text = TextData.instance.GetText("TODAY_2"); break;
            case 3: lblTip.text = TextData.instance.GetText("TODAY_3"); break;
            case 4: lblTip.text = TextData.instance.GetText("TODAY_4"); break;
            case 5: lblTip.text = TextData.instance.GetText("TODAY_5"); break;
            case 6: lblTip.text = TextData.instance.GetText("TODAY_6"); break;
            default: lblTip.text = TextData.instance.GetText("TODAY_0"); break;
        }
    }

    void Update()
    {
        // Forces normal time on every frame while the overlay is active, so the WaitForSeconds
        // delays in its coroutines, which run in scaled time, still elapse.
        Time.timeScale = 1.0f;
        if (charAni != null)
        {
            // playerBody moves right at 5 units per second, and the character, as its child, adds
            // _movingCharSpeed on top of that.
            this.playerBody.transform.Translate(Vector3.right* Time.deltaTime * 5);
            charAni.gameObject.transform.Translate(Vector3.right * _movingCharSpeed * Time.deltaTime);
        }
    }

    void StartRemove()
    {
        // Coroutines cannot start on an inactive object, so hiding an overlay that is already
        // inactive does nothing and isStartLoading keeps its value.
        if(this.gameObject.activeInHierarchy)
            StartCoroutine(RemoveProcess());
    }

    IEnumerator RemoveProcess()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();


        yield return new WaitForSeconds(1.0f);
        this._movingCharSpeed = 30.0f;
        tip.SetActive(false);
        lblTip.text = string.Empty;
        maskAni.Play("GameLoadingEnd");

        yield return new WaitForSeconds(1.0f);


        Destroy(charAni.gameObject);
        charAni = null;

        instance.gameObject.SetActive(false);
        isStartLoading = false;
    }
}
