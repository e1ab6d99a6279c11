/*
 * Stores the title and game controller, then shows the target panel on the HUD with the title
 * localized and the info text passed through unchanged; no game events are subscribed here.
 */
using UnityEngine;

public class ConditionsControllerHome : ConditionsController 
{
	#region Fields

	private string title;

	private bool isHidingBody = false;
	private int deadTargetsCount = 0;
	private GameObject senpaiPointer;
	private GameObject[] gravesPointers;
	private GameObject[] targetsPointers;

	public int targetsCount = 1;

	#endregion

	#region Public methods

	public override void Init (GameController gameController, string title, string info)
	{
		this.title = title;
		this.gameController = gameController;

		HUD.Instance ().SetupTargetNpc (I18n.GetString (title), info);
	}
	
	#endregion
}
