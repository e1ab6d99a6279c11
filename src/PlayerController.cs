/*
 * Holds player state that other scripts set. HearedTalk, SenpaiNear and TargetNear record and log
 * what they are given. EquipWeapon ignores any weapon type that is not in inventory. SetAppearance
 * switches which model in appearances is active.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's character: its voice, weapons and models; hears nearby talk and knows when senpai or a
/// target is near.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public CharacterSound characterSound;
	public List<Weapon.WeaponType> inventory = new List<Weapon.WeaponType>();
	public Weapon.WeaponType weaponInHand;
	public CharacterAppearance[] appearances;
	public int appearanceIndex;
	public bool isSenpaiNear;
	public bool isTargetNear;

	public void HearedTalk(NpcController npc, string text)
	{
		Debug.Log("Player hears " + npc.name + ": " + text);
	}

	public void SenpaiNear(bool value)
	{
		isSenpaiNear = value;
		Debug.Log("Player: senpai near " + value);
	}

	public void TargetNear(bool value)
	{
		isTargetNear = value;
		Debug.Log("Player: target near " + value);
	}

	public CharacterAppearance CurrentAppearance
	{
		get { return appearances[appearanceIndex]; }
	}

	public void EquipWeapon(Weapon.WeaponType type, int ammo)
	{
		if (!inventory.Contains(type)) return;
		weaponInHand = type;
		Debug.Log("Player holds " + type);
	}

	public void SetAppearance(int uniform)
	{
		// The old model is hidden before the index changes, so exactly one model stays active. An
		// out-of-range uniform throws only after the old model has been hidden.
		CurrentAppearance.gameObject.SetActive(false);
		appearanceIndex = uniform;
		CurrentAppearance.gameObject.SetActive(true);
	}
}
