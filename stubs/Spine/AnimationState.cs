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

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			TrackEntry entry = new TrackEntry(loop);
			tracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTracks() { tracks.Clear(); }

		// Advances every track by delta seconds; a non-looping animation that reaches its end leaves its track.
		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null) continue;
				entry.Time += delta;
				if (entry.Loop || entry.Time < Duration) continue;
				tracks[i] = null;
				if (End != null) End(this, i);
			}
		}
	}
}
