// Stand-in for NGUI, the UI plug-in, which can't be had here: only the members the game calls. Nothing is
// drawn; the example's look command prints the widgets. A click is NGUI sending the message OnClick.
using System;
using UnityEngine;

/// <summary>
/// A rectangle of the UI.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public float alpha = 1f;
	public Color color = new Color(1, 1, 1, 1);

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
	public string text = "";
	public NGUIText.Alignment alignment;
}

/// <summary>
/// A widget that shows one sprite of an atlas by name.
/// </summary>
public class UISprite : UIWidget
{
	public string spriteName;
}

/// <summary>
/// A widget that shows a texture.
/// </summary>
public class UITexture : UIWidget
{
}

/// <summary>
/// Text settings.
/// </summary>
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

/// <summary>
/// A button's look in each state.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state;

	public void SetState(State state, bool instant) { this.state = state; }
}

/// <summary>
/// A button: a click runs onClick while the button is enabled.
/// </summary>
public class UIButton : UIButtonColor
{
	public Action onClick;

	private void OnClick()
	{
		if (enabled && onClick != null) onClick();
	}
}

/// <summary>
/// A panel of widgets.
/// </summary>
public class UIPanel : MonoBehaviour
{
}

/// <summary>
/// Lets the content of a panel be dragged.
/// </summary>
public class UIDragObject : MonoBehaviour
{
	public UIWidget contentRect;
}

/// <summary>
/// The UI's camera.
/// </summary>
public class UICamera : MonoBehaviour
{
	public static Camera mainCamera;

	private void Awake() { mainCamera = GetComponent<Camera>(); }
}

/// <summary>
/// The UI's root: scales the UI to a virtual screen height.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 720;
}

/// <summary>
/// A tween; here PlayForward sets the end value at once.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	public abstract void PlayForward();
}

/// <summary>
/// Tweens the alpha of the widget on its object.
/// </summary>
public class TweenAlpha : UITweener
{
	public float to;

	public override void PlayForward() { GetComponent<UIWidget>().alpha = to; }
}

/// <summary>
/// Tweens the colour of the widget on its object.
/// </summary>
public class TweenColor : UITweener
{
	public Color to = new Color(1, 1, 1, 1);

	public override void PlayForward() { GetComponent<UIWidget>().color = to; }
}

/// <summary>
/// Tweens its object to the position of another transform.
/// </summary>
public class TweenTransform : UITweener
{
	public Transform to;

	public override void PlayForward() { transform.position = to.position; }
}
