// Stand-in for NGUI (Tasharen) UITexture: a texture widget; its texture and UV rectangle are stored.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
