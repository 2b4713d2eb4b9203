using UnityEngine;

using WuZiLianZhu;

/// <summary>
/// Localization component. Attach to labels or sprites to have them automatically localized.
/// </summary>
[AddComponentMenu("UILocalization")]
[RequireComponent(typeof(UILabel))]
public class UILocalization : MonoBehaviour
{
	public int textId;

	void OnEnable ()
	{
		// This skips re-localizing when the config manager is not ready yet. Start still localizes
		// once.
		if(TALVOZOConfigManager.sharedConfigManager() != null)
		{
			OnLocalize();
		}
	}

	void Start ()
	{
		OnLocalize ();
	}

	void OnLocalize () {
		// An id of 0 means the label keeps its authored text.
		if(textId == 0)
		{
			return;
		}
		string text = LocalTextManager.SharedTextManager().GetText(textId);
		UILabel label = GetComponent<UILabel>();

		if (label != null && text != null) label.text = text;
	}
}
