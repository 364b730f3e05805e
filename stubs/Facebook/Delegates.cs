// Stand-in for the Facebook SDK for Unity 6.x callback delegates (namespace Facebook).
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
}
