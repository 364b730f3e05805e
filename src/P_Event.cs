/*
 * Data record for one event entry: list text, popup settings, an action type with its data, and
 * extra string key-value pairs.
 */
using System.Collections.Generic;

public class P_Event
{

    public string eventId;

    public string thumbnail;
    public string title;
    public string text;
    public string buttonType;
    public string popupType;
    public string popupSize;
    public string popupText;
    public string popupImage;
    public string popupButton;
    public string actionType;
    public string actionData;

    public Dictionary<string, string> datas;
}
