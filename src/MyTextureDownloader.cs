/// <summary>
/// Sets the texture size, then starts a PhotoDownLoader download of the url.
/// </summary>
public class MyTextureDownloader : PhotoDownLoader {

	public void downloadImage(string url_p, int width_p, int height_p)
	{
		setSize(width_p, height_p);
		down(url_p);
	}
}
