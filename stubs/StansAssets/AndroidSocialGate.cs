// Stand-in for Stan's Assets (Android Native) AndroidSocialGate: a share intent is only logged.
using UnityEngine;

public class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
	{
		Debug.Log("AndroidSocialGate.StartShareIntent " + caption + " " + message);
	}
}
