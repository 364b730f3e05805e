/*
 * A scene-surviving spinner overlay kept as a single instance. CreateInstance loads the prefab
 * once, instantiates it at an off-screen point and marks it to survive scene loads, and Start
 * destroys any other copy. SetActive creates and shows the overlay, or only hides an existing one.
 */
using UnityEngine;

public class UILoadingProgress : MonoBehaviour {

    public UISprite mask;
    public GameObject loading;



    public static UILoadingProgress instance = null;
    static UnityEngine.Object resourceData = null;
    static Vector3 popupPos = new Vector3(-2000f, -1000f, -1000f);
    float _timeNextAngle = 0.0f;


    static float timeProgressSec = 1.0f;


    void Start()
    {
        if ((instance == null) ||
            (instance == this))
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Clears the static reference only when the registered object is the one being destroyed,
        // so destroying a duplicate keeps the real instance.
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        // Turns the spinner by -30 degrees about z every 0.1 s of real time, so it keeps turning
        // even when Time.timeScale is 0.
        if (_timeNextAngle < Time.realtimeSinceStartup)
        {
            loading.gameObject.transform.Rotate(Vector3.forward * -30.0f);
            _timeNextAngle = Time.realtimeSinceStartup + 0.1f;
        }
    }



    public static void CreateInstance()
    {
        if (instance == null)
        {
            if (resourceData == null)
            {
                resourceData = Resources.Load("UILoadingProgress", typeof(UILoadingProgress));
            }
            instance = Instantiate(resourceData) as UILoadingProgress;
            instance.gameObject.transform.position = popupPos;

            DontDestroyOnLoad(instance.gameObject);
        }
    }

    public static void SetActive(bool isView_p)
    {
        SetActive(isView_p, 1.0f);
    }
    public static void SetActive(bool isView_p, float progressViewSec_p)
    {
        timeProgressSec = progressViewSec_p;

        if (isView_p)
        {
            UILoadingProgress.CreateInstance();
            instance.gameObject.SetActive(true);
        }
        else
        {
            if (instance != null)
            {
                instance.gameObject.SetActive(false);
            }
        }
    }
}
