/*
 * Per-user record holding profile fields, per-action time values and a ratings string whose digits
 * add up to the user's star total.
 */
using System.Collections.Generic;
using System;

public class GameUser
{
    public string userID;
    public bool supported_device = true;
    public string image_url;
    public string nickname;
    public string f_Nick;
    public bool isBlockMessage;
    public bool isKakaoBlock;
    public bool isInvited;
    public int shoesGift_time;
    public int requestShoe_time;
    public int requestKey_time;
    public int requestRuby_time;
    public int share_time;
    public int headStg;

    /// <summary>
    /// Set to local time when the object is created.
    /// </summary>
    public System.DateTime updatedTime = System.DateTime.Now;
    public string ratings;
    public string charInfo;

    public Dictionary<string,string> ext;

    /// <summary>
    /// Each character of ratings is read as one digit, so "302" gives 3 + 0 + 2 = 5; a null ratings
    /// throws, as does any non-digit character in int.Parse.
    /// </summary>
    public int GetTotalStar()
    {
        int cnt = 0;
        for(int i=0; i<ratings.Length; i++)
        {
            cnt += int.Parse(ratings[i].ToString());
        }
        return cnt;
    }
}
