using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Remote image into a UITexture; until a download succeeds the texture keeps its blank placeholder.
public class PhotoDownLoader : MonoBehaviour {

	public UITexture texture;

	static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

	string url;
	bool sizeAuto;

	public static void downloadInit()
	{
		cache.Clear();
	}

	// Keeps the url and clears a reused row's old photo; down or doDownLoad fetches it.
	public void init(string url_p)
	{
		url = url_p;
		texture.mainTexture = null;
	}

	public void down(string url_p)
	{
		url = url_p;
		doDownLoad();
	}

	public void doDownLoad()
	{
		if(!string.IsNullOrEmpty(url) && gameObject.activeInHierarchy) StartCoroutine(Load(url));
	}

	IEnumerator Load(string url_p)
	{
		if(!cache.ContainsKey(url_p))
		{
			WWW www = new WWW(url_p);
			yield return www;
			if(!string.IsNullOrEmpty(www.error)) yield break;
			cache[url_p] = www.texture;
		}
		// A later request for another url wins.
		if(url_p != url) yield break;
		texture.mainTexture = cache[url_p];
		if(sizeAuto) texture.MakePixelPerfect();
	}

	public void setSize(int width_p, int height_p)
	{
		texture.width = width_p;
		texture.height = height_p;
	}

	public void setSizeAuto()
	{
		sizeAuto = true;
	}

	public void setDepth(int depth_p)
	{
		texture.depth = depth_p;
	}
}
