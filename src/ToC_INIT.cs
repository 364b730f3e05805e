/*
 * Groups an int, a string, a string array and several string-keyed dictionaries under ToC_BASE,
 * with no logic of its own.
 */
using System.Collections.Generic;

public class ToC_INIT : ToC_BASE
{
    public int headStage;
    public Dictionary<string,string> headStageInfo;
    public string stageRatings;
    public Dictionary<string,string> bonusStageDatas;
    public Dictionary<string,P_FriendData> friendDatas;
    public Dictionary<string,string> options;
    public Dictionary<string,string> statDatas;
    public Dictionary<string,string> setupDatas;
    public Dictionary<string,int> tutorialDatas;
    /// <summary>
    /// Two-level map: the outer key selects an inner string-to-string dictionary.
    /// </summary>
    public Dictionary<string,Dictionary<string,string>> priceList;
    public string[] tips;
}
