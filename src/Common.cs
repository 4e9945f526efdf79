using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// General helpers: time, text formats, hashing, tweens, list helpers.
/// </summary>
public static class Common
{
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Unix time of the device clock, in seconds.
	/// </summary>
	public static long timestamp
	{
		get { return (long)(DateTime.UtcNow - epoch).TotalSeconds; }
	}

	/// <summary>
	/// MD5 of the UTF-8 bytes as 32 lowercase hex characters.
	/// </summary>
	public static string MD5String(string s)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s ?? string.Empty));
			StringBuilder sb = new StringBuilder(32);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	#region iTween
	/// <summary>
	/// Runs a value from 0 to 1 over time, linearly, on go (iTween.Stop(go) cancels it).
	/// </summary>
	public static void iTweenChange(GameObject go, float time, Action<float> onUpdate, Action onComplete)
	{
		iTweenChange(go, time, 0f, 0f, 1f, iTween.LoopType.none, onUpdate, onComplete);
	}

	public static void iTweenChange(GameObject go, float time, float delay, float from, float to, iTween.LoopType loop, Action<float> onUpdate, Action onComplete = null)
	{
		iTween.ValueTo(go, iTween.Hash(
			"from", from,
			"to", to,
			"time", time,
			"delay", delay,
			"looptype", loop,
			"easetype", iTween.EaseType.linear,
			"onupdate", (Action<object>)((newVal) =>
			{
				if (onUpdate != null)
					onUpdate((float)newVal);
			}),
			"oncomplete", (Action<object>)((newVal) =>
			{
				if (onComplete != null)
					onComplete();
			})
			));
	}
	#endregion

	#region Text
	/// <summary>
	/// Countdown text "hh:mm:ss"; hours are not wrapped at 24 and negative values show 00:00:00.
	/// </summary>
	public static string TimeText(int seconds)
	{
		if (seconds < 0)
			seconds = 0;
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
	}

	/// <summary>
	/// Race time "m:ss.ff", e.g. 95.42 gives "1:35.42".
	/// </summary>
	public static string TimeTextMs(float seconds)
	{
		if (seconds < 0f)
			seconds = 0f;
		int hundredths = Mathf.RoundToInt(seconds * 100f);
		int minutes = hundredths / 6000;
		int secs = (hundredths / 100) % 60;
		return string.Format("{0}:{1:00}.{2:00}", minutes, secs, hundredths % 100);
	}

	/// <summary>
	/// Duration in words from the keyword.day/hour/minute/second texts, e.g. "1小時30分".
	/// Units that are zero are left out; seconds are shown when showSecond is set, or when the
	/// time is under a minute.
	/// </summary>
	public static string TimeText_Translated(int seconds, bool showSecond)
	{
		if (seconds < 0)
			seconds = 0;
		int days = seconds / 86400;
		int hours = (seconds / 3600) % 24;
		int minutes = (seconds / 60) % 60;
		int secs = seconds % 60;

		string str = string.Empty;
		if (days > 0)
			str += days + Translate.T("keyword.day");
		if (hours > 0)
			str += hours + Translate.T("keyword.hour");
		if (minutes > 0)
			str += minutes + Translate.T("keyword.minute");
		if ((showSecond && secs > 0) || seconds < 60)
			str += secs + Translate.T("keyword.second");
		return str;
	}

	/// <summary>
	/// Local date "yyyy/MM/dd HH:mm" of a Unix time in seconds.
	/// </summary>
	public static string DateText(int unixSeconds)
	{
		return epoch.AddSeconds(unixSeconds).ToLocalTime().ToString("yyyy/MM/dd HH:mm");
	}

	/// <summary>
	/// Elements separated by commas in braces; nested arrays are written the same way.
	/// </summary>
	public static string ArrayToString(Array a)
	{
		if (a == null)
			return "null";
		StringBuilder sb = new StringBuilder("{");
		for (int i = 0; i < a.Length; i++)
		{
			if (i > 0)
				sb.Append(",");
			object item = a.GetValue(i);
			Array inner = item as Array;
			sb.Append(inner != null ? ArrayToString(inner) : Convert.ToString(item));
		}
		sb.Append("}");
		return sb.ToString();
	}

	public static string JoinIntArray(int[] a, char sep)
	{
		if (a == null)
			return string.Empty;
		return string.Join(sep.ToString(), Array.ConvertAll(a, i => i.ToString()));
	}

	public static string JoinIntList(List<int> l, char sep)
	{
		if (l == null)
			return string.Empty;
		return JoinIntArray(l.ToArray(), sep);
	}

	public static void PrintDict<TK, TV>(Dictionary<TK, TV> d)
	{
		foreach (KeyValuePair<TK, TV> pair in d)
		{
			Debug.Log(pair.Key + ": " + pair.Value);
		}
	}
	#endregion

	/// <summary>
	/// Index of the largest value, the first one on ties; -1 for an empty array.
	/// </summary>
	public static int FindMaxIndex(int[] a)
	{
		int index = -1;
		for (int i = 0; i < a.Length; i++)
		{
			if (index == -1 || a[i] > a[index])
				index = i;
		}
		return index;
	}

	/// <summary>
	/// Drops p onto the ground below it: a ray from 10 units above, 60 units down. A miss keeps p.
	/// </summary>
	public static Vector3 GroundPosition(Vector3 p)
	{
		RaycastHit hit;
		if (Physics.Raycast(p + new Vector3(0f, 10f, 0f), Vector3.down, out hit, 60f))
		{
			return hit.point;
		}
		return p;
	}

	/// <summary>
	/// Zero local position, identity rotation and unit scale under the current parent.
	/// </summary>
	public static void InitGameObject(GameObject go)
	{
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// A flat UI mesh needs no shadows, light probes or reflection probes.
	/// </summary>
	public static void OptimizeMeshRenderer(MeshRenderer mr)
	{
		if (mr == null)
			return;
		mr.shadowCastingMode = ShadowCastingMode.Off;
		mr.receiveShadows = false;
		mr.useLightProbes = false;
		mr.reflectionProbeUsage = ReflectionProbeUsage.Off;
	}

	/// <summary>
	/// Takes the item at from out and inserts it at to; returns the same list.
	/// </summary>
	public static List<T> MoveTo<T>(this List<T> list, int from, int to)
	{
		T item = list[from];
		list.RemoveAt(from);
		list.Insert(to, item);
		return list;
	}

	private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>
	/// A new list with a copy of each item (value types and strings as they are, other items
	/// through a member-wise copy), so editing an item of the copy leaves the original alone.
	/// </summary>
	public static List<T> Clone<T>(this List<T> list)
	{
		List<T> copy = new List<T>(list.Count);
		foreach (T item in list)
		{
			if (item == null || item is ValueType || item is string)
				copy.Add(item);
			else
				copy.Add((T)memberwiseClone.Invoke(item, null));
		}
		return copy;
	}
}
