using System.Collections.Generic;
using SimpleJSON;

// The project's own extensions on SimpleJSON nodes. A missing or non-array node gives an empty array.
public static class JsonExtension
{
	public static int[] ToIntArray(this JSONNode n)
	{
		int count = n == null ? 0 : n.Count;
		int[] result = new int[count];
		for (int i = 0; i < count; i++) {
			result[i] = n[i].AsInt;
		}
		return result;
	}

	public static string[] ToStringArray(this JSONNode n)
	{
		int count = n == null ? 0 : n.Count;
		string[] result = new string[count];
		for (int i = 0; i < count; i++) {
			result[i] = n[i].Value;
		}
		return result;
	}

	public static float[] ToFloatArray(this JSONNode n)
	{
		int count = n == null ? 0 : n.Count;
		float[] result = new float[count];
		for (int i = 0; i < count; i++) {
			result[i] = n[i].AsFloat;
		}
		return result;
	}

	// The pairs in insertion order; an empty object gives an empty dictionary.
	public static Dictionary<string, JSONNode> GetDictionary(this JSONClass n)
	{
		Dictionary<string, JSONNode> result = new Dictionary<string, JSONNode>();
		if (n == null) {
			return result;
		}
		foreach (KeyValuePair<string, JSONNode> p in n) {
			result[p.Key] = p.Value;
		}
		return result;
	}
}
