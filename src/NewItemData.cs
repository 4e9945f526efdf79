/*
 * Holds a newly granted item read from a four-element array in the order type, ID, quantity,
 * worldID; itemType casts type to ItemType.
 */
using Data;
using SimpleJSON;

public class NewItemData
{
	public int type;
	public int ID;
	public int quantity;
	public int worldID;
	
	public NewItemData()
	{
	}
	
	public NewItemData(string jsonStr)
	{
		var N = JSON.Parse(jsonStr);
		type = N[0].AsInt;
		ID = N[1].AsInt;
		quantity = N[2].AsInt;
		worldID = N[3].AsInt;
	}
	
	public ItemType itemType
	{
		get
		{
			return (ItemType)type;
		}
	}
};
