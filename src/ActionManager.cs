using UnityEngine;
using System.Collections.Generic;

// Runs the action a server popup carries.
public class ActionManager
{
	public static ActionManager instance = new ActionManager();

	public void setAction(string actionType_p, string actionData_p, Dictionary<string,string> eventData_p, P_Popup popup_p) {
		switch(actionType_p) {
		case "LINK":
		case "HELP":
			if(!string.IsNullOrEmpty(actionData_p)) Application.OpenURL(actionData_p);
			break;
		case "REVIEW":
			StandaloneManager.GoReview();
			break;
		case "PAYMENT":
			StandaloneManager.instance.IAP(actionData_p);
			break;
		}
	}
}
