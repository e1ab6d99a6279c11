/*
 * A task bubble that follows a world object on screen. After a delay, its label moves to the HUD
 * task anchor, the bubble fades and destroys itself, and the HUD task icon is set at the same
 * moment. GetIconName maps each Icon value to a sprite name.
 */
using UnityEngine;

public class SpeechBubbleWithTask : MonoBehaviour
{
	public enum Icon
	{
		kill,
		dig,
		confess,
		gameOver,
		grave
	}
	
	private float delay = 5f;
	private float multiplier = 0;
	private UILabel label;
	private UITexture texture;
	public TweenAlpha tweenAlpha;
	public TweenTransform tweenTransform;
	public TweenColor tweenColor;
	private Camera mainCamera;
	private GameObject target;

	public void Init (string text, GameObject target, Icon icon)
	{
		label = GetComponentInChildren<UILabel>();
		HUD.Instance().taskLabel = label.gameObject;

		transform.localScale = Vector3.one;
		
		texture = GetComponentInChildren<UITexture>();
		mainCamera = Camera.main;
		
		// Converts screen pixels to UI units: a UIRoot minimum height of 720 on a 1440-pixel-high
		// screen gives 0.5.
		multiplier = UICamera.mainCamera.GetComponentInParent<UIRoot>().minimumHeight / (float)Screen.height;
		
		this.target = target;
		
		label.text = text;
		texture.color = SpeechBubble.white;

		StartCoroutine (Actions.DelayCall (() => 
		{
			UIWidget anchorWidget = HUD.Instance().taskLabelAnchor.GetComponent<UIWidget>();
			if (label != null)
			{
				// The label is moved to the bubble's parent, so it is not destroyed along with the
				// bubble, and it takes the size of the HUD anchor.
				label.transform.parent = transform.parent;
				label.height = anchorWidget.height;
				label.width = anchorWidget.width;
				label.alignment = NGUIText.Alignment.Left;
			}
				
			tweenAlpha.PlayForward();
			tweenTransform.to = HUD.Instance().taskLabelAnchor.transform;
			tweenTransform.PlayForward();
			tweenColor.PlayForward();
			
			// The bubble is destroyed once the fade has had its full duration.
			Destroy (gameObject, tweenAlpha.duration);
		}, delay));

		HUD.Instance ().taskIconSprite.StartCoroutine (Actions.DelayCall (() =>
		{
			HUD.Instance().taskIconSprite.spriteName = GetIconName(icon);
			HUD.Instance().taskIconSprite.alpha = 1;
		}, delay));
	}
	
	private void OnGUI()
	{
		// Projects a point at the target's capsule height above it. On a 1920x1080 screen, pos
		// (1200, 700) becomes (240, 160) from the centre before scaling by multiplier.
		Vector3 pos = mainCamera.WorldToScreenPoint(target.transform.position + new Vector3(0, target.GetComponent<CapsuleCollider>().height, 0));
		Vector3 relativePosition = (pos - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0)) * multiplier;
		transform.localPosition = new Vector3 (relativePosition.x, relativePosition.y, 0);
	}

	public static string GetIconName(Icon icon)
	{
		switch (icon) 
		{
		case Icon.kill:
		{
			return "informicon3";
		}
		case Icon.dig:
		{
			return "informicon4";
		}			
		case Icon.confess:
		{
			return "love";
		}			
		case Icon.gameOver:
		{
			return "hendcuffs1";
		}			
		case Icon.grave:
		{
			return "dig";
		}
		default:
		{
			return string.Empty;
		}
		}
	}
}
