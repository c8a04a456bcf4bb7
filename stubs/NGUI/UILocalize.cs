// Stand-in for NGUI's UILocalize: sets its UILabel's text to Localization.Get(key) on Start, when enabled again and when the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted;

	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			var label = GetComponent<UILabel>();
			if (label != null) label.text = value;
		}
	}

	void OnEnable() { if (mStarted) OnLocalize(); }
	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	public void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			var label = GetComponent<UILabel>();
			if (label != null) key = label.text;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}
}
