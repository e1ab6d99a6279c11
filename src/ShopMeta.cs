using System.Collections.Generic;

/// <summary>
/// The shop's data, read from Resources/Shop/ShopData: its items in table order.
/// </summary>
public class ShopMeta
{
	public List<ShopItemData> shopItemData;
}
