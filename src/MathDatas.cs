using System;

public static class MathDatas
{
	// t: elapsed, b: start, c: change, p: power, d: duration. Not clamped.
	public static float easeIn(float t, float b, float c, float p, float d) {
		return b + c * (float)Math.Pow(t / d, p);
	}

	public static float easeOut(float t, float b, float c, float p, float d) {
		return b + c * (1f - (float)Math.Pow(1f - t / d, p));
	}
}
