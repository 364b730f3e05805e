/*
 * Publishes itself as instance in Start and aligns its x and y with uiroot, keeping its own z.
 * StartMapScrollTransition instantiates the map-scrolling prefab as a child at local origin.
 * instance stays null until some Start runs, which EndZone_Tutorial checks before calling.
 */
using UnityEngine;

public class UIMapTransitionInTutorial : MonoBehaviour 
{
	public static UIMapTransitionInTutorial instance;
	public GameObject mapScrollingAnimation;
	public GameObject uiroot;
	GameObject mapInstance;
	
	void Start () 
	{
		instance = this;
		if(uiroot != null)
		{
			transform.position = new Vector3(uiroot.gameObject.transform.position.x, uiroot.gameObject.transform.position.y, transform.position.z);
		}
	}
	
	public void StartMapScrollTransition()
	{
		GameObject scrollObj = Instantiate(mapScrollingAnimation) as GameObject;
		scrollObj.transform.parent = gameObject.transform;
		scrollObj.transform.localPosition = Vector3.zero;
	}
}
