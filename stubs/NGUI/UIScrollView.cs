// Stand-in for NGUI (Tasharen) UIScrollView: the state a derived scroll view drives (movement, momentum, scroll
// bars). It has no content bounds, so content always counts as larger than the view and is never restricted.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public bool restrictWithinPanel = true;
	public OnDragNotification onDragFinished;

	protected bool mPressed;
	protected bool mShouldMove;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll;
	protected int mDragID = -10;

	protected Transform mTrans { get { return transform; } }
	protected UIPanel mPanel { get { return GetComponent<UIPanel>(); } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	public bool shouldMoveHorizontally { get { return canMoveHorizontally; } }
	public bool shouldMoveVertically { get { return canMoveVertically; } }

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; mShouldMove = true; } }

	// Moves the content by a world-space offset (the view's transform carries the content).
	public void MoveAbsolute(Vector3 absolute) { mTrans.localPosition = mTrans.localPosition + absolute; }

	// Without content bounds there is nothing to pull back: reports that nothing moved.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) { return false; }
}
