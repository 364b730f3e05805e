/*
 * Attaches a friend's ID string and P_FriendData to a GameObject and has no behaviour of its own.
 */
using UnityEngine;

public class FriendDataScript : MonoBehaviour
{
	public string kakaoID;
	public P_FriendData friendData;
}
