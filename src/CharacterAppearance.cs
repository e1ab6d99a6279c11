using UnityEngine;

/// <summary>
/// One character model of the player: shows the chosen variant of each wearable slot and hides the others.
/// </summary>
public class CharacterAppearance : MonoBehaviour
{
	public GameObject[] hair;
	public GameObject[] legs;
	public GameObject[] faceAccessories;
	public GameObject[] headAccessories;

	public void ApplyAppearance(PlayerAppearanceMeta appearance)
	{
		Show(hair, appearance.hair);
		Show(legs, appearance.legs);
		Show(faceAccessories, appearance.faceAccessories);
		Show(headAccessories, appearance.headAccessories);
	}

	private static void Show(GameObject[] variants, int index)
	{
		for (int i = 0; i < variants.Length; i++)
		{
			variants[i].SetActive(i == index);
		}
	}
}
