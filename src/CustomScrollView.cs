/*
 * Subclass of NGUI's UIScrollView with its own LateUpdate, in which the momentum damping strength
 * is the tunable frictionalForce field. Each frame it fades the scroll bars in or out. Once the
 * view is not pressed, it turns pending scroll input into momentum and moves the content by the
 * damped momentum, keeping it within the panel when clipping is on. stopScroll clears both values
 * to halt motion at once.
 */
using UnityEngine;

public class CustomScrollView : UIScrollView
{
    /// <summary>
    /// Passed as the strength to NGUIMath.SpringDampen, both while moving and in the final
    /// dampening, so higher values bring momentum to rest sooner.
    /// </summary>
    public float frictionalForce = 9f;

    void LateUpdate()
    {
        // Does nothing outside play mode, so the view never moves while editing.
        if (!Application.isPlaying) return;
        float delta = RealTime.deltaTime;

        // Fade the scroll bars
        if (showScrollBars != ShowCondition.Always)
        {
            if (verticalScrollBar || horizontalScrollBar)
            {
                bool vertical = false;
                bool horizontal = false;

                // Bars count as active unless they show only while dragging and no touch holds the
                // view (mDragID -10); momentum above 0.01 also keeps them active.
                if ((showScrollBars != ShowCondition.WhenDragging || mDragID != -10) || mMomentum.magnitude > 0.01f)
                {
                    vertical = shouldMoveVertically;
                    horizontal = shouldMoveHorizontally;
                }

                if (verticalScrollBar)
                {
                    float alpha = verticalScrollBar.alpha;
                    // Fades in at 6 per second and out at 3: at 60 fps a hidden bar reaches full
                    // alpha in 10 frames and a shown one hides in 20.
                    alpha += vertical ? delta * 6f : -delta * 3f;
                    alpha = Mathf.Clamp01(alpha);
                    // Alpha is assigned only when the clamped value differs, so a bar that is
                    // fully shown or hidden is not set again each frame.
                    if (verticalScrollBar.alpha != alpha) verticalScrollBar.alpha = alpha;
                }

                if (horizontalScrollBar)
                {
                    float alpha = horizontalScrollBar.alpha;
                    alpha += horizontal ? delta * 6f : -delta * 3f;
                    alpha = Mathf.Clamp01(alpha);
                    if (horizontalScrollBar.alpha != alpha) horizontalScrollBar.alpha = alpha;
                }
            }
        }

        // Apply momentum
        if (mShouldMove && !mPressed)
        {
            // Pending scroll input, scaled by 0.05, is turned into momentum along the allowed axis
            // in world space; custom movement weights it by customMovement's x and y.
            if (movement == Movement.Horizontal)
            {
                mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * 0.05f, 0f, 0f));
            }
            else if (movement == Movement.Vertical)
            {
                mMomentum -= mTrans.TransformDirection(new Vector3(0f, mScroll * 0.05f, 0f));
            }
            else if (movement == Movement.Unrestricted)
            {
                mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * 0.05f, mScroll * 0.05f, 0f));
            }
            else
            {
                mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * customMovement.x * 0.05f, mScroll * customMovement.y * 0.05f, 0f));
            }

            // Momentum at or below 0.0001 counts as stopped.
            if (mMomentum.magnitude > 0.0001f)
            {
                // mScroll springs toward zero, so a single scroll input feeds momentum over
                // several frames rather than all at once.
                mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
                Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, frictionalForce, delta);
                MoveAbsolute(offset);

                if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
                    RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);

                // onDragFinished fires on the frame this movement brings momentum under the stop
                // threshold.
                if (mMomentum.magnitude < 0.0001f)
                    if (onDragFinished != null) onDragFinished();

                // Returning skips the final dampening, since momentum was already damped once this
                // frame.
                return;
            }
            else
            {
                // Clearing both values makes the next frame start from rest.
                mScroll = 0f;
                mMomentum = Vector3.zero;
            }
        }
        else { mScroll = 0f; }

        // Dampen the momentum
        NGUIMath.SpringDampen(ref mMomentum, frictionalForce, delta);        
    }

    /// <summary>
    /// Clears pending scroll and momentum so the content stays where it is from the next frame on.
    /// </summary>
    public void stopScroll()
    {
        mScroll = 0f;
        currentMomentum = Vector3.zero;
    }

}
