// Stand-in for the Spine runtime (Esoteric Software) AnimationState: one animation per track. There is no
// skeleton data, so every animation lasts 1 s; a non-looping one raises End when it has played that long.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);

		public event StartEndDelegate End;

		const float Duration = 1f;

		// per track: whether it loops and how long it has played; null when the track is empty
		readonly List<(bool loop, float time)?> tracks = new List<(bool loop, float time)?>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = (loop, 0f);
		}

		public void ClearTracks() { tracks.Clear(); }

		// Advances every track by delta seconds; a non-looping animation that reaches its end leaves its track.
		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				if (tracks[i] == null) continue;
				var (loop, time) = tracks[i].Value;
				time += delta;
				tracks[i] = (loop, time);
				if (loop || time < Duration) continue;
				tracks[i] = null;
				if (End != null) End(this, i);
			}
		}
	}
}
