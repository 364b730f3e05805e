// Stand-in for NGUI (Tasharen) RealTime: the unscaled time since the previous frame it was read in.
using UnityEngine;

public static class RealTime
{
	static float last = -1f, delta;

	public static float deltaTime
	{
		get
		{
			float now = Time.realtimeSinceStartup;
			if (now != last)
			{
				// A clock reset or a gap of frames in which nobody read it counts as one short frame at most.
				delta = (last < 0f || now < last) ? 0f : System.Math.Min(now - last, 0.1f);
				last = now;
			}
			return delta;
		}
	}
}
