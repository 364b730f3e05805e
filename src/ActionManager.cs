using System.Collections.Generic;

// Shows a server popup with its action set; its OK button runs the action "TYPE:DATA" (UISystemPopup.Action).
public class ActionManager
{
	public static ActionManager instance = new ActionManager();

	public void setAction(string actionType_p, string actionData_p, Dictionary<string,string> eventData_p, P_Popup popup_p) {
		string action = string.IsNullOrEmpty(actionType_p) ? null : actionType_p + ":" + actionData_p;
		UISystemPopup.OpenPopup(popup_p.popupType, null, popup_p.popupText, popup_p.popupSize, null, popup_p.popupButton, null, null, action, eventData_p, popup_p.popupImage, popup_p.options);
	}
}
