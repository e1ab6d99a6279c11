using System;
using UnityEngine;

/// <summary>
/// A cell of the shop's table: shows an item's price and whether it is owned; a click selects it.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public ShopItemData data;
	public UILabel priceLabel;
	public GameObject selectionFrame;
	public GameObject boughtMark;

	public event Action<ShopItem> OnItemSelected;

	public void Init(ShopItemData data)
	{
		this.data = data;
		name = data.id;
		priceLabel.text = data.price;
		SetIfBought();
	}

	/// <summary>
	/// Raises OnItemSelected, then shows the selection frame.
	/// </summary>
	public void OnSelected()
	{
		if (OnItemSelected != null) OnItemSelected(this);
		selectionFrame.SetActive(true);
	}

	public void OnDeselected()
	{
		selectionFrame.SetActive(false);
	}

	public void SetIfBought()
	{
		boughtMark.SetActive(Account.OwnedShopItems.Contains(data.id));
	}

	private void OnClick()
	{
		OnSelected();
	}
}
