using System.Collections.Generic;

// Server popup; every field is a string, like P_Event.
public class P_Popup
{
	public Dictionary<string,string> options;
	public string eventId;
	public string eventVal;
	public string actionType;
	public string actionData;

	public string popupType;
	public string popupSize;
	public string popupText;
	public string popupImage;
	public string popupButton;
}
