using UnityEngine;

/// <summary>
/// Holds the popup depth slots, one layer each. A shown panel goes under the first free slot;
/// SubPanelBasic.HidePanel unparents it, which frees the slot. Made on first use in each scene.
/// </summary>
public class PopupCameraDepthManager : MonoBehaviour
{
	const int FIRST_LAYER = 20;
	const int DEPTH_NUM = 8;

	static PopupCameraDepthManager _instance;
	public static PopupCameraDepthManager instance
	{
		get
		{
			if(_instance == null) _instance = new GameObject("PopupCameraDepthManager").AddComponent<PopupCameraDepthManager>();
			return _instance;
		}
	}

	Transform[] depths = new Transform[DEPTH_NUM];

	void Awake()
	{
		for(int i = 0; i < DEPTH_NUM; i++)
		{
			depths[i] = new GameObject("PopupDepth" + i).transform;
			depths[i].parent = transform;
		}
	}

	public int AddPanelToEmptyDepth(GameObject panel_p)
	{
		int i = 0;
		// A panel already in a slot keeps it; when all are taken the last one is shared.
		while(i < DEPTH_NUM - 1 && depths[i].childCount > 0 && panel_p.transform.parent != depths[i]) i++;

		panel_p.transform.parent = depths[i];
		panel_p.transform.localPosition = Vector3.zero;
		panel_p.layer = FIRST_LAYER + i;
		return panel_p.layer;
	}
}
