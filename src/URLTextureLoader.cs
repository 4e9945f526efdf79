using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads remote images once per URL and hands the texture to every caller that asked for it.
/// A failed download calls nobody back, so the caller's loading image stays.
/// </summary>
public class URLTextureLoader : MonoBehaviour
{
	private static URLTextureLoader _instance;
	private static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();
	private static Dictionary<string, List<Action<Texture2D>>> waiting = new Dictionary<string, List<Action<Texture2D>>>();

	private static URLTextureLoader instance
	{
		get
		{
			if (_instance == null)
			{
				// Downloads of a host destroyed with its scene never finish; they start again.
				waiting.Clear();
				GameObject go = new GameObject("URLTextureLoader");
				_instance = go.AddComponent<URLTextureLoader>();
			}
			return _instance;
		}
	}

	public static void LoadTexture(string url, Action<Texture2D> onLoaded)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		Texture2D tex;
		if (cache.TryGetValue(url, out tex) && tex != null)
		{
			Callback(onLoaded, tex);
			return;
		}

		List<Action<Texture2D>> list;
		if (waiting.TryGetValue(url, out list))
		{
			list.Add(onLoaded);
			return;
		}

		URLTextureLoader host = instance;
		waiting[url] = new List<Action<Texture2D>> { onLoaded };
		host.StartCoroutine(host.Download(url));
	}

	private IEnumerator Download(string url)
	{
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			yield return null;
		}

		List<Action<Texture2D>> list = waiting[url];
		waiting.Remove(url);

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("[URLTextureLoader] " + url + " : " + www.error);
			yield break;
		}

		Texture2D tex = www.texture;
		cache[url] = tex;
		foreach (Action<Texture2D> onLoaded in list)
		{
			Callback(onLoaded, tex);
		}
	}

	/// <summary>
	/// Skips callers whose object was destroyed while the image was loading.
	/// </summary>
	private static void Callback(Action<Texture2D> onLoaded, Texture2D tex)
	{
		if (onLoaded == null)
		{
			return;
		}
		UnityEngine.Object target = onLoaded.Target as UnityEngine.Object;
		if (onLoaded.Target is UnityEngine.Object && target == null)
		{
			return;
		}
		onLoaded(tex);
	}
}
