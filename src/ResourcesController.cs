using UnityEngine;

/// <summary>
/// Creates instances of prefabs under Resources (or of a prefab / scene object already at hand),
/// parented with their local position, rotation and scale kept.
/// </summary>
public class ResourcesController
{
	public static GameObject Create(string path, Transform parentTo = null)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
		{
			Debug.LogError("[ResourcesController] Prefab not found: " + path);
			return null;
		}
		return InstantiateUnder(prefab, parentTo);
	}

	public static T Create<T>(string path, Transform parentTo = null) where T : Component
	{
		GameObject go = Create(path, parentTo);
		if (go == null)
		{
			return null;
		}
		return go.GetComponent<T>();
	}

	public static T Create<T>(GameObject prefab, Transform parentTo = null) where T : Component
	{
		return InstantiateUnder(prefab, parentTo).GetComponent<T>();
	}

	private static GameObject InstantiateUnder(GameObject prefab, Transform parentTo)
	{
		GameObject go = Object.Instantiate(prefab);
		if (parentTo != null)
		{
			go.transform.SetParent(parentTo, false);
		}
		return go;
	}
}
