// Stand-in for spine-unity SkeletonAnimation (and its base SkeletonRenderer's Reset): owns a Spine.AnimationState
// and advances it every frame by Time.deltaTime * timeScale. Like the real one it needs a Renderer on its object,
// and adds one on waking.
using System.Runtime.CompilerServices;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	// Kept outside the fields, so a copy made by Instantiate gets a state of its own.
	static readonly ConditionalWeakTable<SkeletonAnimation, Spine.AnimationState> states = new ConditionalWeakTable<SkeletonAnimation, Spine.AnimationState>();

	public float timeScale = 1f;

	public Spine.AnimationState state { get { return states.GetValue(this, _ => new Spine.AnimationState()); } }

	public void Reset() { state.ClearTracks(); }

	void Awake() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>(); }

	void Update() { state.Update(Time.deltaTime * timeScale); }
}
