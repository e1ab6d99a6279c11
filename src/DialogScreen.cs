using System;
using UnityEngine;

/// <summary>
/// A dialog: a text and one or two buttons, whose clicks run the given actions.
/// </summary>
public class DialogScreen : MonoBehaviour
{
	public enum WindowButtonNumber
	{
		one,
		two
	}

	public UILabel textLabel;
	public UIButton okButton;
	public UIButton cancelButton;

	public void Show(string text, string okText, string cancelText, Action onOk, Action onCancel, WindowButtonNumber buttonNumber)
	{
		textLabel.text = text;
		okButton.GetComponent<UILabel>().text = okText;
		okButton.onClick = onOk;
		cancelButton.GetComponent<UILabel>().text = cancelText;
		cancelButton.onClick = onCancel;
		cancelButton.gameObject.SetActive(buttonNumber == WindowButtonNumber.two);
	}
}
