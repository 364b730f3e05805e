/*
 * Drives the first scene. Start registers the static instance, flags that the game began here,
 * resets player data and runs LoadSequence, which after about 1.2 seconds shows the version and
 * reveals the start button. Clicking the button hides it and runs LoadingToMainSceneProcess, which
 * sets initial data, shows the game-start overlay and, a second later, asks ResourceManager to
 * load the main scene.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    public static Loading instance;

    public UILabel lblConnectStatus;
    public UILabel lblVersion;
    public UIButton btnKakaoLogin;
    public Camera uicamera;

    void Start()
    {
        instance = this;

        GAME_DATA.bStartedFromLoadingScene = true;
        PlayerInfo.ResetAllDatas();

        StartCoroutine(LoadSequence());
        UIEventListener.Get(btnKakaoLogin.gameObject).onClick += OnClickKakaoLogin;
        // The button stays hidden until LoadSequence has set the version label and activated it.
        btnKakaoLogin.gameObject.SetActive(false);

        PhotoDownLoader.downloadInit();

        Util.UpdateResolution();
    }

    void OnClickKakaoLogin(GameObject go)
    {
        StartCoroutine(LoadingToMainSceneProcess());
        btnKakaoLogin.gameObject.SetActive(false);
    }


    IEnumerator LoadingToMainSceneProcess()
    {
        StandaloneManager.instance.SetInitDatas();
            UILoadingProgressGameStart.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        ResourceManager.instance.LoadMainScene();
    }

    IEnumerator LoadSequence()
    {
        yield return new WaitForSeconds(1.0f);

        lblVersion.text = StandaloneManager.instance.GetVersion();
        yield return new WaitForSeconds(0.2f);

        btnKakaoLogin.gameObject.SetActive(true);
        btnKakaoLogin.GetComponentInChildren<UISprite>().spriteName = "btn_gamestart";
        btnKakaoLogin.GetComponentInChildren<UISprite>().MakePixelPerfect();
    }
}
