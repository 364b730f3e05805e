using UnityEngine;

// Scene object "CharAnimCamera": its camera films the character shown by the preview panel.
public class CharAnimCameraManager : MonoBehaviour {

	CharacterAnimation charAni;

	public void InitChar(string charID_p, string costumeID_p, int x_p, int layer_p)
	{
		ReleaseChar();
		charAni = ResourceManager.GetCharacterAnimation(charID_p, costumeID_p);
		charAni.transform.parent = transform;
		charAni.transform.localPosition = Vector3.zero;
		charAni.skelAni.gameObject.layer = layer_p;
		charAni.SetAnimation(0, "win1", true);
	}

	public void ReleaseChar()
	{
		if(charAni != null) Destroy(charAni.gameObject);
		charAni = null;
	}
}
