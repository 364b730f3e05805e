using UnityEngine;
using System.Collections.Generic;

// On a stage object: ResetAll puts it back as it was at Awake and sends it MSG_Reset.
public class ObjectResetter : MonoBehaviour
{
	static List<ObjectResetter> list = new List<ObjectResetter>();

	Transform _parent;
	Vector3 _localPos;
	bool _active;

	void Awake() {
		_parent = transform.parent;
		_localPos = transform.localPosition;
		_active = gameObject.activeSelf;
		list.Add(this);
	}

	public static void ResetAll() {
		foreach(ObjectResetter r in list) {
			if(r == null) continue;
			r.transform.parent = r._parent;
			r.transform.localPosition = r._localPos;
			r.gameObject.SetActive(true);
			r.gameObject.SendMessage("MSG_Reset", SendMessageOptions.DontRequireReceiver);
			r.gameObject.SetActive(r._active);
		}
	}

	public static void ClearList() {
		list.Clear();
	}
}
