/*
 * Wraps WWW downloads in coroutines run on this component. GetText, GetImage and GetVideo each
 * pass through loadFileFromURL, which calls back only after a successful download. GetVideo also
 * caches the file under persistentDataPath and reuses it on later calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

namespace LormeTix.CrossPromotion
{
	public class Loader : MonoBehaviour
	{
		public Loader()
		{
		}

		/// <summary>
		/// Callback fires only if the download succeeds; an empty URL never calls back.
		/// </summary>
		public void GetText(string url, Action<string> callback)
		{
			string ret = string.Empty;
			StartCoroutine (loadFileFromURL (url, result => {
				ret = result.text;
				if(callback != null)
				{
					callback(ret);
				}
			}));
		}

		public void GetImage(string url, Action<Texture2D> callback)
		{
			// Starts as a 1×1 placeholder; LoadImageIntoTexture resizes it to the downloaded
			// image.
			Texture2D tex = new Texture2D (1, 1);
			StartCoroutine (loadFileFromURL (url, result => {
				result.LoadImageIntoTexture(tex);
				if(callback != null)
				{
					callback (tex);
				}
			}));
		}

		public void GetVideo(string url, Action<string> callback)
		{
			// The file name is the last URL segment, so "a/b/clip.mp4" becomes "clip.mp4". Two
			// URLs ending in the same name share one cached file.
			string[] splits = url.Split ('/');
			string fileName = splits [splits.Length - 1];
			string targetPath = Application.persistentDataPath +"/"+fileName;
			// A cached file calls back at once, inside this call, without going to the network.
			if (File.Exists (targetPath)) {
				if (callback != null) {
					callback (targetPath);
				}
			} else {				
				StartCoroutine (loadFileFromURL (url, result => {
					File.WriteAllBytes (targetPath, result.bytes);
					if (callback != null) {
						callback (targetPath);
					}
				}));
			}
		}

		IEnumerator loadFileFromURL(string url, Action<WWW> callback)
		{
			if (!string.IsNullOrEmpty(url))
			{
				using (WWW www = new WWW(url))
				{
					Debug.Log("Loading: " + url);
					// Yields until the download ends. The using block disposes the WWW after the
					// callback returns, so callbacks copy out text, bytes or texture data first.
					yield return www;
					// A failed download calls back nothing, so no error body is used or cached.
					if(www.isDone && www != null && string.IsNullOrEmpty(www.error))
					{
						callback(www);
					}
				}
			}
		}
	}
}
