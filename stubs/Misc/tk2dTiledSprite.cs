// Stand-in for 2D Toolkit (Unikron) tk2dTiledSprite: a tiled sprite whose dimensions (in pixels) are stored.
using UnityEngine;

public class tk2dTiledSprite : MonoBehaviour
{
	public Vector2 dimensions = new Vector2(50f, 50f);
}
