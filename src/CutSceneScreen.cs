using System;
using UnityEngine;

/// <summary>
/// The level's opening cut scene; a click on it closes it.
/// </summary>
public class CutSceneScreen : MonoBehaviour
{
	public event Action OnCloseScreen;

	private void OnClick()
	{
		gameObject.SetActive(false);
		if (OnCloseScreen != null) OnCloseScreen();
	}
}
