// Stand-in for NGUI (Tasharen) UIWidget: the base of the drawn widgets; holds colour, alpha and size (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f);
	public float alpha = 1f;
	public int width = 100;
	public int height = 100;
	public int depth;

	// No art is loaded, so the widget keeps the size it has.
	public void MakePixelPerfect() { }
}
