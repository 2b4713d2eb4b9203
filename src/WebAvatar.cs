/*
 * Downloads an image from a URL in a coroutine and keeps it in _texture; when the request fails,
 * the error is logged and _texture keeps its old value.
 */
using UnityEngine;
using System.Collections;

public class WebAvatar : MonoBehaviour {

	string _url;
	Texture _texture;

	public void SetWebAvatar(string url) {
		_url = url;

		StartCoroutine(getUrlTexture());
	}

	IEnumerator getUrlTexture()
	{
		// The request is created with the current _url before the first yield, so a later
		// SetWebAvatar call does not change a download that has already started.
		WWW www = new WWW(_url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		else
		{
			_texture = www.texture;
		}
		www.Dispose();
	}
}
