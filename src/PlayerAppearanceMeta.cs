/// <summary>
/// The player's look: the variant of each wearable slot, and the uniform, which is the character model.
/// </summary>
public class PlayerAppearanceMeta
{
	public int hair;
	public int legs;
	public int faceAccessories;
	public int headAccessories;
	public int uniform;

	public PlayerAppearanceMeta()
	{
	}

	public PlayerAppearanceMeta(PlayerAppearanceMeta other)
	{
		hair = other.hair;
		legs = other.legs;
		faceAccessories = other.faceAccessories;
		headAccessories = other.headAccessories;
		uniform = other.uniform;
	}
}
