using UnityEngine;

/// <summary>
/// Common part of the item tables (food, consumables, gear, accessories) kept in the Database asset.
/// </summary>
[System.Serializable]
public class ItemBaseData
{
	public int ID;
	public string name;
	public int rank;
}
