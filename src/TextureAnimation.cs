/*
 * Scrolls a renderer's texture offset each frame. In continuous mode the offset is elapsed time
 * times each axis speed. In on/off mode x flips between 0 and 0.5 about every 0.2 seconds. The
 * material is fetched once in Awake, and without a renderer nothing is ever written.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour
{
    private Vector2 _v;

    private float _time;

    public bool useLimit;

    public bool isOnOffType;

    public TextureAnimation.ScrollType scrollType;

    private float _delay;

    private bool isOn;

    private Material material;

    public float xSpeed = 0.5f;
    public float ySpeed = 0.5f;
    public bool limtTypeIsMinus = true;
    public float limit = -0.6f;
    public string targetShaderProperty = "_MainTex";
    public bool isShareMaterial = true;

    private void Awake()
    {
        if (base.renderer != null)
        {
            // A shared material makes the offset change visible on every renderer using it, while
            // the per-renderer copy keeps the scroll local.
            this.material = (!this.isShareMaterial) ? base.renderer.material : base.renderer.sharedMaterial;
        }
    }

    private void OnDestroy()
    {
        this.material = null;
    }

    private void Update()
    {
        if (!this.isOnOffType)
        {
            switch (this.scrollType)
            {
                case TextureAnimation.ScrollType.X_ONLY:
                    this._v.x = this._time * this.xSpeed;
                    this._v.y = 0f;
                    break;
                case TextureAnimation.ScrollType.Y_ONLY:
                    this._v.x = 0f;
                    this._v.y = this._time * this.ySpeed;
                    break;
                case TextureAnimation.ScrollType.BOTH:
                    this._v.x = this._time * this.xSpeed;
                    this._v.y = this._time * this.ySpeed;
                    break;
            }

            // Only y is clamped, as a floor: with ySpeed -0.5 and limit -0.6, y holds at -0.6 once
            // _time reaches 1.2.
            if (useLimit && limtTypeIsMinus && this._v.y <= this.limit)
            {
                this._v.y = this.limit;
            }
            // Time advances after the offset is computed, so the first frame writes zero.
            this._time += Time.smoothDeltaTime;

            if (this.material != null)
            {
                this.material.mainTextureOffset = this._v;
            }
        }
        else
        {
            this._delay += Time.smoothDeltaTime;
            // Without a material the delay keeps growing, and y keeps its last value.
            if (this._delay > 0.2f && this.material != null)
            {
                this._delay = 0f;
                if (this.isOn)
                {
                    this._v.x = 0f;
                }
                else
                {
                    this._v.x = 0.5f;
                }
                this.isOn = !this.isOn;
                this.material.mainTextureOffset = this._v;
            }
        }

    }

    public enum ScrollType
    {
        Y_ONLY,
        X_ONLY,
        BOTH
    }
}
