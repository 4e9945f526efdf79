using UnityEngine;

/// <summary>
/// One level of a building or facility upgrade, kept in the Database asset lists.
/// </summary>
[System.Serializable]
public class UpgradeRequirement
{
	/// <summary>
	/// The level this entry upgrades to (dictionary key).
	/// </summary>
	public int lv;
	public int requireOwnerLv;
	public int cost;
	public CurrencyType currencyType;
}
