// Stand-in for Stan's Assets (Android Native) ImmersiveMode: the call is logged; there is no system bar to hide.
using SA.Common.Pattern;
using UnityEngine;

public class ImmersiveMode : Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() { Debug.Log("ImmersiveMode.EnableImmersiveMode"); }
}
