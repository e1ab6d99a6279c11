/*
 * Exercises the shop screen through logged commands: building the item table, previewing a
 * selected item on the player, the buy button's text and state, buying with coins and saving to
 * account.xml, and restoring the saved look on close. Each test resets the static Account and
 * gives it its own data folder before building the scene.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerTests;

/// <summary>
/// Jobs 11-14 through the example's scene: opening the shop, selecting, buying and closing.
/// </summary>
public class ShopTests
{
	public ShopTests()
	{
		// A new temp folder for each test means the account.xml that a test reads back holds only
		// that test's saves.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Account.Coins = 100;
		Account.OwnedShopItems.Clear();
		Account.PlayerAppearance = new PlayerAppearanceMeta();
		Program.Build(false);
	}

	/// <summary>
	/// Runs a command, then gives the buy button's first shown text, after "disabled" where it is.
	/// </summary>
	private static string Button(string command)
	{
		string look = Play(command, "look BuyButton");
		// The text after the first quote mark becomes the result. For example, a look that
		// contains "(disabled)" and the quoted text "Worn" gives "disabled Worn".
		return (look.Contains("(disabled)") ? "disabled " : "") + look.Split('"')[1];
	}

	[Fact]
	public void OpeningBuildsTableWarnsAndPreviewsFirstItem()
	{
		string log = Play("show ShopScreen", "look ShopScreen", "look DialogScreen");
		// Opening the shop builds seven table lines, previews the first item and raises the cloud
		// sign-in dialog.
		Assert.Equal(7, Count(log, "ShopLine"));
		Assert.Contains("bat (0, 45, 0)", log);
		Assert.Contains("BgTableCollider (0, -790, 0)", log);
		Assert.Contains("Description (0, -450, 0) \"1000 coins\"", log);
		Assert.Contains("DialogText (0, 0, 0) \"Sign in to save your progress in the cloud?\"", log);
		// Confirming the dialog only reports that sign-in is not available.
		log = Play("send OkButton OnClick", "look ScreenController");
		Assert.Equal("Sign-in is not available here\nScreenController (0, 0, 0)", log.Trim());
	}

	[Fact]
	public void SelectingPreviewsItemAndSetsBuyButton()
	{
		string log = Play("show ShopScreen", "send CancelButton OnClick", "look ScreenController", "send uniform1 OnClick", "look Player", "send glasses1 OnClick", "look Player", "look ShopScreen", "send knife OnClick");
		Assert.DoesNotContain("DialogScreen", log);
		Assert.Contains("Uniform1 (0, 0, 0)\n    Hair0", log);
		// After glasses1 is selected the uniform goes back to Uniform0, so the uniform1 preview
		// does not stay on.
		Assert.Contains("Uniform0 (0, 0, 0)\n    Hair0 (0, 0, 0)\n    Legs0 (0, 0, 0)\n    Glasses1", log);
		Assert.Contains("Description (0, -450, 0) \"Square glasses\"", log);
		Assert.Contains("BuyCoinIcon (400, -450, 0) [coin]", log);
		Assert.EndsWith("Player holds knife", log.Trim());
		Assert.EndsWith("Player holds empty", Play("hide ShopScreen").Trim());
	}

	[Fact]
	public void BuyButtonStatesForOwnedWornAndLockedItems()
	{
		Account.OwnedShopItems.AddRange(new[] { "hair0", "hair1", "knife" });
		Button("show ShopScreen");
		Assert.Equal("disabled Worn", Button("send hair0 OnClick"));
		Assert.Equal("Put on", Button("send hair1 OnClick"));
		// The bat is not owned, and its button shows the mission lock instead of a buy offer.
		Assert.Equal("disabled Complete a mission to unlock", Button("send bat OnClick"));
		Assert.Equal("disabled Worn", Button("send knife OnClick"));
	}

	[Fact]
	public void BuyingTakesCoinsSavesAndPutsOn()
	{
		string file = Path.Combine(Application.persistentDataPath, "account.xml");
		Play("show ShopScreen", "send hair1 OnClick");
		// Buying hair1 takes 50 of the 100 coins and saves ownership. A second press puts it on
		// and saves hair 1.
		Assert.Equal("Put on", Button("send BuyButton OnClick"));
		Assert.Equal(50, Account.Coins);
		Assert.Contains("<string>hair1</string>", File.ReadAllText(file));
		Assert.Equal("disabled Worn", Button("send BuyButton OnClick"));
		Assert.Contains("<hair>1</hair>", File.ReadAllText(file));

		Assert.Contains("\"Not enough coins\"", Play("send knife OnClick", "send BuyButton OnClick", "look DialogScreen"));
		// Neither the knife purchase that fails nor the coins_pack purchase that is not completed
		// changes the coins or the owned items.
		Assert.Contains("not completed", Play("send OkButton OnClick", "send coins_pack OnClick", "send BuyButton OnClick"));
		Assert.Equal(50, Account.Coins);
		Assert.Equal(new[] { "hair1" }, Account.OwnedShopItems);
	}

	[Fact]
	public void ClosingRestoresSavedAppearanceAndReopeningReappliesPreview()
	{
		Play("show ShopScreen", "send knife OnClick", "send uniform1 OnClick");
		Assert.Contains("Uniform0", Play("hide ShopScreen", "look Player"));
		Assert.DoesNotContain(Weapon.WeaponType.knife, GameObject.Find("Player").GetComponent<PlayerController>().inventory);
		// After 0.2 seconds the reopened shop shows the uniform1 preview again, and the table
		// still counts seven lines.
		string log = Play("show ShopScreen", "wait 0.2", "look Player", "look ShopTable");
		Assert.Contains("Uniform1", log);
		Assert.Equal(7, Count(log, "ShopLine"));
	}
}
