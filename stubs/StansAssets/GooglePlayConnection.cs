// Stand-in for Stan's Assets (Android Native) GooglePlayConnection: the connection state, disconnected until
// UM_GameServiceManager.Connect.
using SA.Common.Pattern;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
	internal GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State { get { return Instance.state; } }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTED, STATE_DISCONNECTED, STATE_CONNECTING }
