/*
 * Sizes the ladder's chain graphics and its hit box from the world distance between its two end
 * objects, while cancelling the parent's scale. It also tells the player when a ladder's field
 * collider is entered or left. The static lastInnerLadder keeps entry and exit counts paired.
 */
using UnityEngine;

/** Ladder.
 */
public class Ladder : HurdleBase {
    /// <summary>
    /// Shared by all ladders. It holds the ladder most recently entered and is cleared on exit.
    /// </summary>
    private static Ladder lastInnerLadder;

    public GameObject  chainEnd0;
    public GameObject  chainEnd1;
    public tk2dTiledSprite chainMiddle;
    public BoxCollider2D hitRect;

    private Vector3 _resize = new Vector3(1.0f, 1.0f, 1.0f);
    private float   _wireWidth;



    private void    Start ()
    {
        Resize();
    }



/// <summary>
/// Does nothing when chainMiddle is null. Otherwise, chainEnd0, chainEnd1 and hitRect must all be
/// set.
/// </summary>
public void Resize ()
    {
        if (this.chainMiddle != null)
        {
            // Inverse scale keeps the end pieces at unit world size. Example: a parent scale of 2
            // gives the ends a local scale of 0.5.
            _resize.x = 1.0f / this.gameObject.transform.localScale.x;
            _resize.y = 1.0f / this.gameObject.transform.localScale.y;
            _resize.z = 1.0f / this.gameObject.transform.localScale.z;
            this.chainEnd0.gameObject.transform.localScale = _resize;
            this.chainEnd1.gameObject.transform.localScale = _resize;

            _resize.x = this.chainMiddle.gameObject.transform.localScale.x;
            _resize.y = 1.0f / this.gameObject.transform.localScale.y;
            _resize.z = this.chainMiddle.gameObject.transform.localScale.z;
            this.chainMiddle.gameObject.transform.localScale  = _resize;

            _wireWidth = Vector3.Distance(this.chainEnd0.transform.position,
                                          this.chainEnd1.transform.position);
            // Tiled height is proportional to the end-to-end distance. Example: a distance of 2
            // gives 2 × 100 / 0.4 = 500.
            chainMiddle.dimensions = new Vector2(chainMiddle.dimensions.x, (_wireWidth * 100.0f / (0.4f)));

            _resize.x = this.hitRect.size.x;
            // Dividing by the parent's y scale makes the collider's world height equal to the
            // distance between the chain ends.
            _resize.y = _wireWidth / this.gameObject.transform.localScale.y;;
            this.hitRect.size = _resize;
        }
    }



    /// <summary>
    /// Entering the same ladder twice without an exit logs an error and leaves the player's grab
    /// count unchanged.
    /// </summary>
    public override void OnEnterFieldCollider (FieldCollider.TYPE type_p)
    {
        if (Ladder.lastInnerLadder != this)
        {
            Player.instance.AddGrabLadderCount();
            Ladder.lastInnerLadder = this;
        }
        else
        {
            Debug.LogError("Ladder Error");
        }
    }

    /// <summary>
    /// Always lowers the player's grab count and clears lastInnerLadder.
    /// </summary>
    public override void OnExitFieldCollider (FieldCollider.TYPE type_p)
    {
        Player.instance.RemoveGrabLadderCount();
        Ladder.lastInnerLadder = null;            
    }
}
