// Stand-in for Stan's Assets (Ultimate Mobile) UM_GameServiceManager: Connect connects Google Play
// (GooglePlayConnection.State becomes STATE_CONNECTED) and raises OnPlayerConnected; the UI calls are logged.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	Action connected;

	public static event Action OnPlayerConnected { add { Instance.connected += value; } remove { Instance.connected -= value; } }
	// The player never disconnects, so its handlers are not kept.
	public static event Action OnPlayerDisconnected { add { } remove { } }

	public void Connect()
	{
		Debug.Log("UM_GameServiceManager.Connect");
		GooglePlayConnection.Instance.state = GPConnectionState.STATE_CONNECTED;
		if (connected != null) connected();
	}

	public void ShowAchievementsUI() { Debug.Log("UM_GameServiceManager.ShowAchievementsUI"); }

	public void ShowLeaderBoardsUI() { Debug.Log("UM_GameServiceManager.ShowLeaderBoardsUI"); }
}
