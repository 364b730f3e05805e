/*
 * Starts one image download through MyTextureDownloader when the object starts; closePopup only
 * deactivates the object.
 */
using UnityEngine;

public class TestPopup : MonoBehaviour {

	public MyTextureDownloader myTD;

	private string imgURL= "http://office.studio.example/common/windrunner2/eventpic/logo2.png";
	private string imgName="logo2";


	// Use this for initialization
	void Start () {
	
		myTD.downloadImage(imgURL, 100, 100);
	}

	public void closePopup() {
		gameObject.SetActive(false);
	}
	
}
