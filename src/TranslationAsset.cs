/*
 * Holds a version number and three string lists, key, zh and en, in a ScriptableObject loaded by
 * name from Resources. Clear zeroes the version and empties all three lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TranslationAsset : ScriptableObject
{
	public int version;
	public List<string> key = new List<string>();
	public List<string> zh = new List<string>();
	public List<string> en = new List<string>();

	public void Clear()
	{
		version = 0;

		key.Clear();
		zh.Clear();
		en.Clear();
	}

    public static void Create()
    {
    }

    public static TranslationAsset Load()
    {
		return Resources.Load<TranslationAsset>("TranslationAsset");
    }
}
