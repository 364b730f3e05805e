// Stand-in for the Spine runtime (Esoteric Software) TrackEntry: the animation playing on one track.
namespace Spine
{
	public class TrackEntry
	{
		internal TrackEntry(bool loop) { Loop = loop; }

		internal bool Loop;
		internal float Time;
	}
}
