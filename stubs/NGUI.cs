// Stand-in for NGUI, the UI plug-in, which can't be had here: only the members the game calls. Nothing is
// drawn; the example's look command prints the widgets. A click is NGUI sending the message OnClick.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public float alpha = 1f;
	public Color color;
	public Vector2 localSize { get { return new Vector2 { x = width, y = height }; } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public NGUIText.Alignment alignment;
}

public class UISprite : UIWidget { public string spriteName; }
public class UITexture : UIWidget { }
public class UIPanel : MonoBehaviour { }
public class UIDragObject : MonoBehaviour { public UIWidget contentRect; }
public class UIRoot : MonoBehaviour { public int minimumHeight = 720; }

public static class NGUIText
{
	public enum Alignment { Automatic, Left }
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Disabled }
	public State state;
	public void SetState(State state, bool instant) { this.state = state; }
}

// A click runs onClick while the button is enabled.
public class UIButton : UIButtonColor
{
	public Action onClick;
	private void OnClick() { if (enabled && onClick != null) onClick(); }
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera;
	private void Awake() { mainCamera = GetComponent<Camera>(); }
}

// PlayForward sets the end value at once, on the widget or transform of the tween's own object.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public abstract void PlayForward();
}

public class TweenAlpha : UITweener
{
	public float to;
	public override void PlayForward() { GetComponent<UIWidget>().alpha = to; }
}

public class TweenColor : UITweener
{
	public Color to;
	public override void PlayForward() { GetComponent<UIWidget>().color = to; }
}

public class TweenTransform : UITweener
{
	public Transform to;
	public override void PlayForward() { transform.position = to.position; }
}
