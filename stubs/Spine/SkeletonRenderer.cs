// Stand-in for spine-unity SkeletonRenderer: the component that draws a skeleton (nothing is drawn here).
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	public virtual void Reset() { }
}
