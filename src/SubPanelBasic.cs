/*
 * Base for panels that hide by moving off-screen and show by moving back to the origin and taking
 * a depth from PopupCameraDepthManager. Subclasses supply hooks that run before showing and after
 * hiding.
 */
using UnityEngine;

public abstract class SubPanelBasic : MonoBehaviour {

    public int currentLayer;

    public abstract void DoBeforeShow();
    public abstract void DoAfterHide();

    public void HidePanel()
    {
        gameObject.transform.localPosition = new Vector3(-3000f, 0f, 0f);

        this.DoAfterHide();

        //멤버 풀어주기, 최초에 설정한 팝업매니져의 트렌스폼이 내 부모...
        transform.parent = null;
    }

    public void ShowPanel()
    {
        Debug.Log(" SubPanelBasic.showPopup");
        gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        currentLayer = PopupCameraDepthManager.instance.AddPanelToEmptyDepth(gameObject.transform.gameObject);

        DoBeforeShow();
    }

}
