/*
 * Awake stores the instance for Instance(). ShowDialogScreen fills the dialog before setting its
 * active state, so passing show false updates a dialog that stays hidden.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows and hides the screens over the game, here the dialog.
/// </summary>
public class ScreenController : MonoBehaviour
{
	private static ScreenController instance;

	public DialogScreen dialogScreen;

	public static ScreenController Instance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	public void ShowDialogScreen(bool show, string text, string okText, string cancelText, Action onOk, Action onCancel, DialogScreen.WindowButtonNumber buttonNumber)
	{
		dialogScreen.Show(text, okText, cancelText, onOk, onCancel, buttonNumber);
		dialogScreen.gameObject.SetActive(show);
	}

	public void HideDialogScreen()
	{
		dialogScreen.gameObject.SetActive(false);
	}
}
