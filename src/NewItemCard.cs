/*
 * A card that shows a reward item: a title, the item's icon, its name and the quantity as "x" plus
 * the number. SetState switches the "received" marker, and the ReceiveNow state also plays a
 * pop-in animation and a sound.
 */
using UnityEngine;

public class NewItemCard : UIComponent
{
	public TextMesh titleLabel;
	public Transform itemIconRoot;
	private AllItemIcon itemIcon;
	public TextMesh itemNameLabel;
	public TextMesh itemQtyLabel;

	public Transform receivedRoot;
	public UIComponent receiveIcon;

	public void Setup(string name, NewItemData itemData)
	{
		TextControl.SetText(titleLabel, name);
		
		itemIcon = ZALLALOR_ResourcesController.Create<AllItemIcon>(PrefabID.AllItemIcon, itemIconRoot);

		string iName = string.Empty;
		string iKeyWord = string.Empty;
		// The item's name and keyword are looked up by type and ID; the icon uses the keyword and
		// the label uses the name.
		ZALLALOR_Common.GetItemData(itemData.itemType, itemData.ID, out iName, out iKeyWord);
		itemIcon.Setup(itemData.itemType, iKeyWord);
		TextControl.SetText(itemNameLabel, iName);
		// A quantity of 5 shows as "x5".
		TextControl.SetText(itemQtyLabel, "x"+itemData.quantity);
		
		// A new card starts without the received marker, the same as NotComplete.
		receivedRoot.gameObject.SetActive(false);
	}

	public void SetState(State state)
	{
		switch(state)
		{
		case State.Received:

			receivedRoot.gameObject.SetActive(true);

			break;

		case State.NotComplete:
			receivedRoot.gameObject.SetActive(false);
			break;

		case State.ReceiveNow:

			receivedRoot.gameObject.SetActive(true);
			// The icon shrinks from three times its size to normal.
			receiveIcon.ScaleFromTo(3, 1f);

			// play asound
			AudioController.PlaySFX(SFX_ID.UI_ItemGet);

			break;
		}
	}

	public enum State
	{
		Received,
		ReceiveNow,
		NotComplete
	}
}
