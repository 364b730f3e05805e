// Stand-in for NGUI (Tasharen) UIDrawCall: only its Clipping enum is used.
public static class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}
