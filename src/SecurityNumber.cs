/*
 * Shares the XOR key that Xint encodes with, and logs an error when Xint's copies disagree.
 */
using UnityEngine;

public static class SecurityNumber
{
	public static long lKey = 0x5A3C96E1;

	public static void RegisterUnsearchableFloat(Xfloat value_p) {
	}

	public static void MemoryControlDetective() {
		Debug.LogError("SecurityNumber: memory was changed");
	}
}
