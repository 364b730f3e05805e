/*
 * Plain fields for one popup: text, size, image and button type, open and button delays, the
 * action with its event data, and callbacks for after it closes.
 */
using System.Collections.Generic;

// One queued UISystemPopup.
public class PopupData
{
	public string type;
	public string title;
	public string text;
	public string size;
	public int width;
	public int height;
	public float openDelaySec;
	public float buttonDelaySec;
	public bool isOpenDelayComeplete;
	public string buttonType;
	public string action;
	public Dictionary<string,string> eventData;
	public string imageUrl;
	public Dictionary<string,string> options;
	public UISystemPopup.ExcuteAfterClose OnCloseEventYes;
	public UISystemPopup.ExcuteAfterClose OnCloseEventNo;
}
