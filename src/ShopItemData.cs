using System.Xml.Serialization;

/// <summary>
/// One item of the shop: its kind, price and currency; path is the product id of a premium item, the weapon
/// type number of a weapon and the variant of a wearable; description is a strings key.
/// </summary>
public class ShopItemData
{
	public enum ItemType
	{
		none,
		premium,
		weapon,
		hair,
		legs,
		faceAccessories,
		headAccessories,
		uniform
	}

	public enum CurrencyType
	{
		none,
		realmoney,
		coins
	}

	[XmlAttribute] public string id;
	[XmlAttribute] public ItemType itemType;
	[XmlAttribute] public CurrencyType currencyType;
	[XmlAttribute] public string price;
	[XmlAttribute] public string path;
	[XmlAttribute] public string description;
}
