/// <summary>
/// The weapons the player can hold; empty is the bare hand.
/// </summary>
public class Weapon
{
	public enum WeaponType
	{
		empty,
		knife,
		bat
	}
}
