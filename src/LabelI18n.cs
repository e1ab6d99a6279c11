using UnityEngine;

/// <summary>
/// Translates the sibling UILabel once at Awake.
/// </summary>
public class LabelI18n : MonoBehaviour
{
	public string key;
	static Font arial;

	void Awake ()	// called before actual object is rendered
	{
		UILabel	label = GetComponent<UILabel>();
		// Without a UILabel on this object, the key is ignored.
		if (label != null)
			label.text = I18n.GetString(key);
	}
}
