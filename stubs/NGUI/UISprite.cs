// Stand-in for NGUI (Tasharen) UISprite: an atlas sprite widget, known by its sprite name.
public class UISprite : UIWidget
{
	public string spriteName = "";
}
