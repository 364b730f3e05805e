/*
 * Shows short text notices one at a time in a banner that slides in, holds, then slides away.
 * Static OpenNotify calls make sure an instance exists, loading it from the UISystemNotify
 * resource the first time, and queue text in a static list. Update shows the first queued text and
 * places the banner by elapsed real time. At the end of each cycle NextNotify drops that text and
 * restarts timing, or hides the object once the queue is done. Start keeps the first instance
 * across scene loads and destroys any later one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISystemNotify : MonoBehaviour
{
	public static UISystemNotify instance = null;	
	
	private static Object	popupResourceObj = null;
	private static Vector3	popupPos = new Vector3(-2000, -1000, -1000);

	public GameObject	notifyBody;
	public UILabel		lblNotify;
	public Camera		uicamera;

	private Vector3		_notifyPos = new Vector3(0, 60, 0);
	private float		_timeNotifyStart;
	private float		_timeNotifyIn;
	private float		_timeNotifyDelay;
	private float		_timeNotifyOut;

	/// <summary>
	/// Static, so queued text outlives the instance if it is destroyed and recreated.
	/// </summary>
	private static List<string>	notifies = new List<string>();

	public static void CreateInstance()
	{			
		if (instance == null)
		{
			if (popupResourceObj == null)
				popupResourceObj = Resources.Load("UISystemNotify", typeof(UISystemNotify));

			// Cast with as, so instance is null if the loaded resource is not a UISystemNotify.
			instance			  = Instantiate(popupResourceObj) as UISystemNotify;
			instance.gameObject.transform.position = popupPos;
		}
		
		instance.gameObject.SetActive(true);
	}

	public static void OpenNotify(string[] txts_p)
	{
		if (txts_p != null && txts_p.Length > 0)
		{
			CreateInstance();
			for (int i = 0; i < txts_p.Length; i++)
			{
				OpenNotify(txts_p[i]);
			}
		}
	}

	public static void OpenNotify(string txt_p)
	{
		CreateInstance();
		instance.StartNotify(txt_p);
	}
	
	public void StartNotify(string txt_p)
	{
		// Timing starts only when the queue is empty; otherwise the text waits and NextNotify sets
		// its times. Each notice takes 0.6 s in, 1.5 s hold and 0.6 s out, 2.7 s in all.
		if (notifies.Count == 0)
		{
			_timeNotifyStart		= Time.realtimeSinceStartup;
			_timeNotifyIn			= _timeNotifyStart		+ .6f;
			_timeNotifyDelay		= _timeNotifyIn			+ 1.5f;
			_timeNotifyOut			= _timeNotifyDelay		+	.6f;
		}
		notifies.Add(txt_p);
	}

	private void NextNotify()
	{
		// With one notice or none left, the object is hidden and the list emptied; otherwise timing
		// restarts before the shown notice is dropped.
		if (notifies.Count <= 1)
		{
			gameObject.SetActive(false);
			notifies.Clear();
		}
		else
		{
			_timeNotifyStart		= Time.realtimeSinceStartup;
			_timeNotifyIn			= _timeNotifyStart		+ .6f;
			_timeNotifyDelay		= _timeNotifyIn			+ 1.5f;
			_timeNotifyOut			= _timeNotifyDelay		+	.6f;
			notifies.RemoveAt(0);
		}
	}

	void Start()
	{
		// CreateInstance has already set instance to this object before Start runs, so the
		// instance == this branch keeps it.
		if (instance == null || instance == this)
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
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		if (notifies != null && notifies.Count > 0)
		{
			lblNotify.text = notifies[0];
			if (Time.realtimeSinceStartup < _timeNotifyIn)
			{
				_notifyPos.y = MathDatas.easeIn(Time.realtimeSinceStartup - _timeNotifyStart, 60, -78, 2, .6f);
				// The slide-in stops at y = -10, where the hold phase keeps it.
				if (_notifyPos.y < -10)
					_notifyPos.y = -10;
			}
			else if (Time.realtimeSinceStartup < _timeNotifyDelay)
			{
				_notifyPos.y = -10;
			}
			else if (Time.realtimeSinceStartup < _timeNotifyOut)
			{
				_notifyPos.y = MathDatas.easeOut(Time.realtimeSinceStartup - _timeNotifyDelay, -9, 78, 2, .6f);
			}
			else
			{				
				// Returning y to 60, the starting height in _notifyPos, puts the banner back in
				// place for the next notice.
				_notifyPos.y = 60;
				NextNotify();
			}
			notifyBody.transform.localPosition = _notifyPos;
		}
	}
}
