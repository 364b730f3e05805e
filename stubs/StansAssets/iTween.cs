// Stand-in for Stan's Assets StansAssets.Animation.iTween: Hash builds the argument table; PunchPosition shakes the
// target's local position by the "x"/"y"/"z" amounts, dying away over "time" seconds (default 1), then puts it back.
using System;
using System.Collections;
using UnityEngine;

namespace StansAssets.Animation
{
	public class iTween : MonoBehaviour
	{
		Vector3 amount, origin;
		float duration = 1f, elapsed;

		public static Hashtable Hash(params object[] args)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
			return table;
		}

		public static void PunchPosition(GameObject target, Hashtable args)
		{
			iTween tween = target.AddComponent<iTween>();
			tween.amount = new Vector3(Arg(args, "x", 0f), Arg(args, "y", 0f), Arg(args, "z", 0f));
			tween.duration = Arg(args, "time", 1f);
			tween.origin = target.transform.localPosition;
		}

		static float Arg(Hashtable args, string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

		void Update()
		{
			elapsed += Time.deltaTime;
			float k = duration > 0f ? elapsed / duration : 1f;
			if (k >= 1f) { transform.localPosition = origin; Destroy(this); return; }
			transform.localPosition = origin + amount * ((float)Math.Sin(k * Math.PI * 6) * (1f - k));
		}
	}
}
