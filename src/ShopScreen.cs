/*
 * Shop screen. On first enable it loads the item catalogue once from the XML resource
 * Shop/ShopData into a static field, then lays out a three-column grid of item prefabs grouped by
 * type under header lines. Selecting an item previews it on the player, either by changing one
 * appearance slot or by equipping a weapon, and sets a buy-button state that OnBuy acts on: put
 * on, buy with coins, or start an in-app purchase. OnDisable restores the saved appearance and
 * removes preview weapons the account does not own.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;


public class ShopScreen : MonoBehaviour
{
	/// <summary>
	/// owned means owned but not worn (put on); worn means already in use (button disabled);
	/// nowOwned means not yet owned (buy).
	/// </summary>
	private enum BuyButtonState
	{
		owned,
		worn,
		nowOwned
	}

	private bool isInit = false;
	/// <summary>
	/// Static, so every ShopScreen and GetShopMeta share one catalogue, loaded on first request.
	/// </summary>
	private static ShopMeta shopMeta;

	private BuyButtonState buyButtonState;

	/// <summary>
	/// X positions of the three columns, picked by item % 3.
	/// </summary>
	private int[] xOffset = { -365, 0, 365 };
	public GameObject shopBackground;
	public UIWidget	shopTableContainer;
	public UILabel descriptionLabel;
	public PlayerController player;
	private ShopItem currentItem;
	private PlayerAppearanceMeta playerAppearanceMeta;
	public UIPanel shopPanel;


	/// <summary>
	/// yStartPos is a running cursor that only moves downward as headers and rows are placed.
	/// </summary>
	private int yStartPos = 730;
	private int yIncrement = 10;
	private int ySize = 360;
	Vector2 itemSize = Vector3.zero;

	// buy button elements
	public UIButton buyButton;
	public UILabel buyButtonTitleLabel;
	public UILabel buyButtonTitleCenterLabel;
	public UILabel buyButtonPriceLabel;
	public UISprite buyButtonRealMoneyIcon;
	public UISprite buyButtonVirtualMoneyIcon;

	/// <summary>
	/// Deserializes only while shopMeta is null; later calls reuse the loaded catalogue.
	/// </summary>
	private static void LoadShopData()
	{
		if (shopMeta == null)
		{
			TextAsset shopMetaXml = (TextAsset)Resources.Load("Shop/ShopData", typeof(TextAsset));
			StringReader stringReader = new StringReader (shopMetaXml.text);
			XmlSerializer serializer = new XmlSerializer(typeof(ShopMeta));
			shopMeta = (ShopMeta)serializer.Deserialize(stringReader);
		}
	}

	public static ShopMeta GetShopMeta()
	{
		LoadShopData ();
		return shopMeta;
	}
	
	/// <summary>
	/// OnEnable calls this on every open, but the table is built and the player looked up only the
	/// first time.
	/// </summary>
	private void Init()
	{
		if (isInit) return;
		isInit = true;

		LoadShopData ();

		BuildShopTable ();
		InitPlayer ();
		CloudSaveWarning ();
	}

	/// <summary>
	/// When the player is not signed in to Play Games, a yes/no dialog is shown; yes starts
	/// authentication, and both answers close the dialog.
	/// </summary>
	private void CloudSaveWarning()
	{
		if (!Prime31.PlayGameServices.isSignedIn())
		{
			ScreenController.Instance().ShowDialogScreen(true,
			                                             I18n.GetString("ui.dialog.save_cloud_warning"),
			                                             I18n.GetString("ui.dialog.yes"),
			                                             I18n.GetString("ui.dialog.no"),
			                                             () => 
			{
				Prime31.PlayGameServices.authenticate();
				ScreenController.Instance().HideDialogScreen();
			},
			                                             () => 
			{
				ScreenController.Instance().HideDialogScreen();
			},
			                                             DialogScreen.WindowButtonNumber.two);
		}
	}
	
	
	void OnEnable()
	{
		Init ();
		
		foreach (var draggable in GetComponentsInChildren<UIDragObject>())
		{
			draggable.contentRect = null;
		}
		
		shopBackground.SetActive (true);
		// playerAppearanceMeta is null until the first selection; on a reopen, the last preview is
		// applied again.
		if (playerAppearanceMeta != null)
		{
			player.CurrentAppearance.ApplyAppearance(playerAppearanceMeta);
		}
        
		// currentItem is the first built item until the player picks another, so it is normally
		// set here.
		if (currentItem != null)
		{
			StartCoroutine(Actions.DelayCall(() => {
				currentItem.OnSelected();
			}, 0.1f));
		}
		GameAnalytics.LogShopOpened();

		// OnItemSelected deselects the current item and selects the same one again, rebuilding the
		// preview and the buy button.
		OnItemSelected (currentItem);
	}
	
	void OnDisable()
	{
		// The saved uniform is set first, because SetAppearance switches the model that the slot
		// values are then applied to.
		player.SetAppearance(Account.PlayerAppearance.uniform);
		player.CurrentAppearance.ApplyAppearance(Account.PlayerAppearance);
		// A weapon item's path holds a Weapon.WeaponType number; weapons added only for preview
		// are removed unless the account owns them.
		foreach (ShopItemData shopItemData in shopMeta.shopItemData)
		{
			if (shopItemData.itemType == ShopItemData.ItemType.weapon && !Account.OwnedShopItems.Contains(shopItemData.id))
			{
				player.inventory.Remove((Weapon.WeaponType)int.Parse(shopItemData.path));
			}
		}
		// If the held weapon was just removed, the player falls back to the empty weapon.
		if (!player.inventory.Contains(player.weaponInHand))
		{
			player.EquipWeapon(Weapon.WeaponType.empty, -1);
		}
		
		shopBackground.SetActive (false);
	}

	private void InitPlayer()
	{
		player = GameObject.FindWithTag ("Player").GetComponent<PlayerController> ();
	}

	/// <summary>
	/// Worked layout: the first item (type hair) lowers the cursor from 730 to 720, and its header
	/// moves item from 0 to 3, so the group starts in column 0 below the header. Items 4 and 5 fill
	/// columns 1 and 2 of that row. At item 6, the cursor drops by yIncrement plus one item height
	/// to start a new row. A header in the middle of a row, with item 4, jumps item to 6.
	/// </summary>
	private void BuildShopTable()
	{
		int item = 0;
		
		ShopItemData.ItemType prevType = ShopItemData.ItemType.none;
		foreach (ShopItemData shopItemData in shopMeta.shopItemData)
		{
			GameObject shopItem = Instantiate (Resources.Load ("Screens/ShopItem")) as GameObject;

			if (prevType != shopItemData.itemType || ((item % 3 == 0) && item != 0))
			{
				yStartPos -= yIncrement;
				itemSize = shopItem.GetComponent<UIWidget>().localSize;
			}

			if (prevType != shopItemData.itemType)
			{
				GameObject label = Instantiate(Resources.Load("Screens/ShopLine")) as GameObject;
				label.GetComponentInChildren<UILabel>().text = I18n.GetString(string.Format( "ui.shop.itemtype.{0}", shopItemData.itemType.ToString()));
				label.transform.parent = shopTableContainer.transform;
				label.transform.localPosition = new Vector3(0, yStartPos - label.GetComponent<UIWidget>().localSize.y / 2, 0);
				label.transform.localScale = Vector3.one;
				item = item + (3 - (item % 3));
				yStartPos -= (int)label.GetComponent<UIWidget>().localSize.y + yIncrement;
				prevType = shopItemData.itemType;
			}
			
			if ((item % 3 == 0) && item != 0)
			{
				yStartPos -= (int)shopItem.GetComponent<UIWidget>().localSize.y;
			}
			
			shopItem.transform.parent = shopTableContainer.transform;
			// Lowering the cursor by the row height before placement and then adding half the
			// height puts the item's bottom edge on the cursor.
			shopItem.transform.localPosition = new Vector3(xOffset[item % 3], yStartPos + shopItem.GetComponent<UIWidget>().localSize.y / 2, 0);
			shopItem.transform.localScale = Vector3.one;
			
			ShopItem shopItemScript = shopItem.GetComponent<ShopItem>();
			shopItemScript.Init(shopItemData);
			shopItemScript.OnItemSelected += OnItemSelected;
			
			item++;

			// The first built item becomes the initial selection.
			if (currentItem == null)
			{
				currentItem = shopItem.GetComponent<ShopItem>();
			}
		}
		
		Transform tableCollider = shopTableContainer.transform.Find("BgTableCollider");
		// The background collider is three item widths wide and as tall as the distance covered by
		// the cursor plus two item heights.
		tableCollider.GetComponent<UIWidget>().SetDimensions((int)(itemSize.x * 3), Mathf.Abs (yStartPos) + (int)(itemSize.y * 2));
		tableCollider.localPosition = new Vector3(tableCollider.localPosition.x, (-Mathf.Abs (yStartPos) / 2) + itemSize.y, tableCollider.localPosition.z);
	}
	
	private void OnItemSelected(ShopItem item)
	{
		// Each selection starts from a copy of the saved appearance, so an earlier preview is
		// dropped and only the chosen slot differs.
		playerAppearanceMeta = new PlayerAppearanceMeta (Account.PlayerAppearance);

		bool isWorn = false;

		if (currentItem != null)
		{
			currentItem.OnDeselected();
		}
		
		currentItem = item;
		descriptionLabel.text = I18n.GetString (item.data.description);

		// The empty weapon is added if missing and then equipped, which clears any weapon left
		// from a previous preview.
		if (!player.inventory.Contains(Weapon.WeaponType.empty))
		{
			player.inventory.Add(Weapon.WeaponType.empty);
		}

		player.EquipWeapon (Weapon.WeaponType.empty, -1);
		
		switch (item.data.itemType)
		{
		case ShopItemData.ItemType.none:
		{
			break;
		}			
		case ShopItemData.ItemType.premium:
		{
			ApplyAppearance();
			break;
		}
		case ShopItemData.ItemType.weapon:
				ApplyAppearance();
				// The weapon is added to the inventory only for the preview; OnDisable removes it
				// again unless it is owned.
				Weapon.WeaponType weaponType = (Weapon.WeaponType)(int.Parse (item.data.path));

				if (!player.inventory.Contains(weaponType))
				{
					player.inventory.Add(weaponType);
				}

				player.EquipWeapon (weaponType, -1);
		break;
		case ShopItemData.ItemType.hair:
		{
			playerAppearanceMeta.hair = int.Parse (item.data.path);
			// isWorn compares the previewed slot with the saved appearance, not with what the
			// model currently shows.
			isWorn = (Account.PlayerAppearance.hair == playerAppearanceMeta.hair);
			ApplyAppearance();
			break;
		}
		case ShopItemData.ItemType.legs:
		{
			playerAppearanceMeta.legs = int.Parse (item.data.path);
			isWorn = (Account.PlayerAppearance.legs == playerAppearanceMeta.legs);
			ApplyAppearance();
			break;
		}
		case ShopItemData.ItemType.faceAccessories:
		{
			playerAppearanceMeta.faceAccessories = int.Parse (item.data.path);
			isWorn = (Account.PlayerAppearance.faceAccessories == playerAppearanceMeta.faceAccessories);
			ApplyAppearance();
			break;
		}
		case ShopItemData.ItemType.headAccessories:
		{
			playerAppearanceMeta.headAccessories = int.Parse (item.data.path);
			isWorn = (Account.PlayerAppearance.headAccessories == playerAppearanceMeta.headAccessories);
			ApplyAppearance();
			break;
		}
		case ShopItemData.ItemType.uniform:
		{
			playerAppearanceMeta.uniform = int.Parse (item.data.path);
			isWorn = (Account.PlayerAppearance.uniform == playerAppearanceMeta.uniform);
			ApplyAppearance();
			break;
		}
		default:
			break;
		}
		UpdateBuyButton(item, isWorn);
	}

	/// <summary>
	/// The model is switched only when the uniform index differs, and then every slot of the
	/// preview is applied.
	/// </summary>
	private void ApplyAppearance()
	{
		if (player.appearanceIndex != playerAppearanceMeta.uniform)
		{
			player.SetAppearance(playerAppearanceMeta.uniform);
		}
		player.CurrentAppearance.ApplyAppearance(playerAppearanceMeta);
	}
	
	/// <summary>
	/// Premium items always get the buy state with a price. An owned weapon shows worn and a
	/// disabled button, because weapons never use the owned state. Wearables use all three states.
	/// An unowned item with currency none shows the complete-to-unlock text and a disabled button.
	/// </summary>
	private void UpdateBuyButton(ShopItem item, bool isWorn)
	{
		SetActiveBuyButton (true);
		if (item.data.itemType == ShopItemData.ItemType.premium)
		{
			buyButtonState = BuyButtonState.nowOwned;
			buyButtonTitleCenterLabel.enabled = false;
			buyButtonRealMoneyIcon.enabled = false;
			buyButtonVirtualMoneyIcon.enabled = false;
			buyButtonTitleLabel.enabled = true;
			buyButtonPriceLabel.enabled = true;
			if (item.data.currencyType == ShopItemData.CurrencyType.realmoney)
			{
				buyButtonRealMoneyIcon.enabled = true;
			}
			else
			{
				buyButtonVirtualMoneyIcon.enabled = true;
			}
			buyButtonTitleLabel.text = I18n.GetString("ui.shop.buy_button_buy");
			buyButtonPriceLabel.text = item.data.price;
		}
		else
		if (item.data.itemType == ShopItemData.ItemType.weapon)
		{
			bool isOwned = Account.OwnedShopItems.Contains(item.data.id);
			buyButtonTitleCenterLabel.enabled = false;
			buyButtonTitleLabel.enabled = false;
			buyButtonPriceLabel.enabled = false;
			buyButtonRealMoneyIcon.enabled = false;
			buyButtonVirtualMoneyIcon.enabled = false;
			buyButtonState = isOwned ? BuyButtonState.worn : BuyButtonState.nowOwned;

			switch (buyButtonState)
			{
			case BuyButtonState.worn:
			{
				buyButtonTitleCenterLabel.enabled = true;
				buyButtonTitleCenterLabel.text = I18n.GetString("ui.shop.buy_button_worn");
				SetActiveBuyButton (false);
				break;
			}
			case BuyButtonState.nowOwned:
			{
				if (item.data.currencyType == ShopItemData.CurrencyType.none)
				{
					buyButtonTitleCenterLabel.enabled = true;
					buyButtonTitleCenterLabel.text = I18n.GetString("ui.shop.buy_button_complete_to_unlock");
					SetActiveBuyButton(false);
				}
				else
				{
					buyButtonTitleLabel.enabled = true;
					buyButtonPriceLabel.enabled = true;
					if (item.data.currencyType == ShopItemData.CurrencyType.realmoney)
					{
						buyButtonRealMoneyIcon.enabled = true;
					}
					else
					{
						buyButtonVirtualMoneyIcon.enabled = true;
					}
					buyButtonTitleLabel.text = I18n.GetString("ui.shop.buy_button_buy");
					buyButtonPriceLabel.text = item.data.price;
				}
				break;
			}
			default:
				break;
			}
		}
		else
		if (IsWearableItem (item.data.itemType))
		{
			bool isOwned = Account.OwnedShopItems.Contains(item.data.id);
			buyButtonTitleCenterLabel.enabled = false;
			buyButtonTitleLabel.enabled = false;
			buyButtonPriceLabel.enabled = false;
			buyButtonRealMoneyIcon.enabled = false;
			buyButtonVirtualMoneyIcon.enabled = false;
			// Owned and worn gives worn, owned but not worn gives owned, and not owned gives
			// nowOwned whatever isWorn is.
			buyButtonState = isOwned ? (isWorn ? BuyButtonState.worn : BuyButtonState.owned) : BuyButtonState.nowOwned;
			
			switch (buyButtonState)
			{
			case BuyButtonState.owned:
			{
				buyButtonTitleCenterLabel.enabled = true;
				buyButtonTitleCenterLabel.text = I18n.GetString("ui.shop.buy_button_put_on");
				break;
			}
			case BuyButtonState.worn:
			{
				buyButtonTitleCenterLabel.enabled = true;
				buyButtonTitleCenterLabel.text = I18n.GetString("ui.shop.buy_button_worn");
				SetActiveBuyButton (false);
				break;
			}
			case BuyButtonState.nowOwned:
			{
				if (item.data.currencyType == ShopItemData.CurrencyType.none)
				{
					buyButtonTitleCenterLabel.enabled = true;
					buyButtonTitleCenterLabel.text = I18n.GetString("ui.shop.buy_button_complete_to_unlock");
					SetActiveBuyButton(false);
				}
				else
				{
					buyButtonTitleLabel.enabled = true;
					buyButtonPriceLabel.enabled = true;
					if (item.data.currencyType == ShopItemData.CurrencyType.realmoney)
					{
						buyButtonRealMoneyIcon.enabled = true;
					}
					else
					{
						buyButtonVirtualMoneyIcon.enabled = true;
					}
					buyButtonTitleLabel.text = I18n.GetString("ui.shop.buy_button_buy");
					buyButtonPriceLabel.text = item.data.price;
				}
				break;
			}
			default:
				break;
			}
		}
	}

	/// <summary>
	/// The enabled flag and the button's visual state are set together so they always agree.
	/// </summary>
	private void SetActiveBuyButton(bool value)
	{
		buyButton.enabled = value;
		if (value)
		{
			buyButton.SetState(UIButtonColor.State.Normal, false);
		}
		else
		{
			buyButton.SetState(UIButtonColor.State.Disabled, false);
		}
	}

	private bool IsWearableItem(ShopItemData.ItemType t)
	{
		return (t == ShopItemData.ItemType.hair ||
		        t == ShopItemData.ItemType.faceAccessories ||
		        t == ShopItemData.ItemType.headAccessories ||
		        t == ShopItemData.ItemType.legs ||
		        t == ShopItemData.ItemType.uniform);
	}
	
	/// <summary>
	/// Acts on the state set by the last UpdateBuyButton call. owned saves the preview as the
	/// account appearance. nowOwned either starts an in-app purchase with the item path or pays in
	/// coins. worn has no case, so nothing happens beyond the click sound.
	/// </summary>
	public void OnBuy()
	{
		SoundController.PlayButtonClick();

		switch (buyButtonState)
		{
		case BuyButtonState.owned:
		{
			Account.PlayerAppearance = playerAppearanceMeta;
			Account.Save();
			currentItem.OnSelected();
			break;
		}
		case BuyButtonState.nowOwned:
		{
			if (currentItem.data.itemType == ShopItemData.ItemType.premium)
			{
				IAPAndroid.BuyIAP(currentItem.data.path);
			}
			else
			if (Account.Coins >= int.Parse(currentItem.data.price))
			{
				// With 120 coins and a price of 100, the account keeps 20, records the item id and
				// saves.
				Account.Coins -= int.Parse(currentItem.data.price);
				Account.OwnedShopItems.Add(currentItem.data.id);
				Account.Save ();
				currentItem.SetIfBought();
				currentItem.OnSelected();
				GameAnalytics.LogItemBought(currentItem.data.id);
			}
			else
			{
				ScreenController.Instance().ShowDialogScreen(true,
				                                             I18n.GetString("ui.dialog.not_enough_coins"),
				                                             I18n.GetString("ui.dialog.ok"),
				                                             string.Empty,
				                                             () => 
				{
					ScreenController.Instance().HideDialogScreen();
				},
				                                             null,
				                                             DialogScreen.WindowButtonNumber.one);
			}
			break;
		}
		}
	}

}
