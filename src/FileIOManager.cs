using System.IO;
using UnityEngine;

/// <summary>
/// Writes text files for debug dumps.
/// </summary>
public static class FileIOManager
{
	public enum OpenFileOption
	{
		NONE,
		FILE,
	}

	public static string RootPath
	{
		get { return Application.persistentDataPath; }
	}

	/// <summary>
	/// Creates dir when needed and writes contents to dir/fileName, replacing an older file.
	/// </summary>
	public static void WriteFile(string dir, string fileName, string contents, OpenFileOption opt)
	{
		Directory.CreateDirectory(dir);
		string path = Path.Combine(dir, fileName);
		File.WriteAllText(path, contents);
		Debug.Log("[FileIOManager] " + opt + " " + path);
	}
}
