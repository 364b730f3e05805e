// Stand-in for NGUI (Tasharen) NGUIMath: the spring functions, as frame-rate independent exponential decay.
using System;
using UnityEngine;

public static class NGUIMath
{
	// Moves from toward to; strength is the decay rate per second.
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		return to + (from - to) * (float)Math.Exp(-strength * deltaTime);
	}

	// Decays velocity (units per 1/60 s) over deltaTime and returns the distance travelled meanwhile.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float keep = (float)Math.Exp(-strength * deltaTime);
		float travel = strength > 0f ? 60f * (1f - keep) / strength : 60f * deltaTime;
		Vector3 offset = velocity * travel;
		velocity = velocity * keep;
		return offset;
	}
}
