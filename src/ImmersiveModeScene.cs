using System.Collections;
using UnityEngine;

public class ImmersiveModeScene : MonoBehaviour
{
    private void Start()
    {
        var immersiveMode = SA.Common.Pattern.Singleton<ImmersiveMode>.instance;
        immersiveMode.EnableImmersiveMode();

        StartCoroutine("GoLoadingScene");
    }

    private IEnumerator GoLoadingScene()
    {
        // The loading scene starts 0.5 s after immersive mode is requested.
        yield return new WaitForSeconds(0.5f);

        Application.LoadLevelAsync("loading");
    }
}
