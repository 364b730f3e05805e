/*
 * Startup scene script: enables immersive mode, waits half a second, then begins loading the
 * "loading" scene asynchronously.
 */
using System.Collections;
using UnityEngine;

public class ImmersiveModeScene : MonoBehaviour
{
    private void Start()
    {
        SA.Common.Pattern.Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

        StartCoroutine("GoLoadingScene");
    }

    private IEnumerator GoLoadingScene()
    {
        yield return new WaitForSeconds(0.5f);

        Application.LoadLevelAsync("loading");
    }
}
