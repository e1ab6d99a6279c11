using UnityEngine;

/// <summary>
/// Colours of the speech bubbles.
/// </summary>
public class SpeechBubble : MonoBehaviour
{
	public static Color white = new Color(1, 1, 1, 1);
}
