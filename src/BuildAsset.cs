/*
 * Holds build settings in a ScriptableObject asset; Load fetches it by name from a Resources
 * folder and returns null if no asset has that name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;

public class BuildAsset : ScriptableObject
{

	public GoogleAnalyticsV4 googleAnalytics;
	public string bundleID = string.Empty;
	public string productionName = string.Empty;

	public string version = string.Empty;
	public string buildVersion = string.Empty;

	private const string path = "Assets/General/Editor/BuildAsset/Resources/BuildAsset.asset";
	private const string assetName = "BuildAsset";

	public static void Create()
	{
	}

	public static BuildAsset Load()
	{
		return Resources.Load<BuildAsset>(assetName);
	}
}
