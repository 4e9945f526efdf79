using UnityEngine;

/// <summary>
/// Log helper: a title line followed by its detail (parameter trace, headers).
/// </summary>
public static class Debugger
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	public static void Log(string title, string detail)
	{
		Debug.Log(title + "\n" + detail);
	}
}
