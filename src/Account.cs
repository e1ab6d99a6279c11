/*
 * Keeps one account in a static field that every static property reaches through Saved. On first
 * use, Saved starts an empty account and replaces it with the deserialized account.xml if that
 * file exists. Changes stay in memory until Save writes the whole account back.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The player's account: coins, owned shop items and appearance, saved to account.xml under
/// Application.persistentDataPath and read back at first use.
/// </summary>
public class Account
{
	public int coins;
	public List<string> ownedShopItems = new List<string>();
	public PlayerAppearanceMeta playerAppearance = new PlayerAppearanceMeta();

	private static Account saved;

	private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "account.xml"); } }

	private static Account Saved
	{
		get
		{
			if (saved == null)
			{
				saved = new Account();
				if (File.Exists(FilePath))
				{
					// If the file is not valid Account XML this throws, and saved stays the new
					// empty account, which later calls return.
					using (var reader = new StreamReader(FilePath)) saved = (Account)new XmlSerializer(typeof(Account)).Deserialize(reader);
				}
			}
			return saved;
		}
	}

	public static int Coins { get { return Saved.coins; } set { Saved.coins = value; } }
	public static List<string> OwnedShopItems { get { return Saved.ownedShopItems; } }
	public static PlayerAppearanceMeta PlayerAppearance { get { return Saved.playerAppearance; } set { Saved.playerAppearance = value; } }

	public static void Save()
	{
		using (var writer = new StreamWriter(FilePath)) new XmlSerializer(typeof(Account)).Serialize(writer, Saved);
	}
}
