// Stand-in for NGUI (Tasharen) UILabel: a text widget; text, font and alignment are stored.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
}
