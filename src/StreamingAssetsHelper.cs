/*
 * Loads PNG images from the streaming assets Texture folder into NGUI UITextures through one
 * shared instance that Awake registers. SetImage clears the target, builds a per-platform URL with
 * getTexturePath and starts the LoadTexture coroutine, which assigns the downloaded texture once
 * the request finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StreamingAssetsHelper : MonoBehaviour
{
	public static StreamingAssetsHelper streamingAssetsHelper;

	private List<Texture> _lstTextureCache;

	/// <summary>
	/// Returns whichever instance ran Awake last, or null before any has.
	/// </summary>
	public static StreamingAssetsHelper sharedHelperr()
	{
		return streamingAssetsHelper;
	}

	void Awake()
	{
		streamingAssetsHelper = this;
		init();
	}

	void init()
	{
		_lstTextureCache = new List<Texture>();
	}

	public void SetImage(string name, UITexture texture, bool isPixelPerfect = false)
	{
		// Clearing the texture first keeps the previous image from showing while the new one
		// loads.
		texture.mainTexture = null;
		string path = getTexturePath(name);

		StartCoroutine(LoadTexture(path, texture, isPixelPerfect));
	}


	IEnumerator LoadTexture(string path, UITexture texture, bool isPixelPerfect = false)
	{
		WWW www = new WWW(path);
		yield return www;
		texture.mainTexture = www.texture;
		www.Dispose();
		if(isPixelPerfect)
		{
			texture.MakePixelPerfect();
		}
	}

	private string getTexturePath(string name)
	{
		string path = string.Empty;
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			// Editor builds read straight from the project's StreamingAssets folder through a file
			// URL.
			path = "file://" + Application.dataPath;
			path += "/StreamingAssets/Texture/";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = "file://" + Application.dataPath;
			path += "/StreamingAssets/Texture/";

		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = "file://" + Application.dataPath;
			path += "/Raw/Texture/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.streamingAssetsPath + "/Texture/";
		}
		path = path + name + ".png";
		return path;
	}
}
