// Stand-in for NGUI (Tasharen) NGUIText: only its Alignment enum is used.
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
