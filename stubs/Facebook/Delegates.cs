// Stand-in for the Facebook SDK for Unity 6.x callback delegate InitDelegate (namespace Facebook).
namespace Facebook
{
	public delegate void InitDelegate();
}
