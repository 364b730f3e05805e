/*
 * Plain data holder: an int, two strings and a string dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class P_FriendData
{
	public int headStg = 0;
	public string ratings;
	public string charInfo;
	public Dictionary<string, string> ext;
}
