using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// An on/off sprite button (the music switch) carrying the id its scene dispatches clicks on; the
/// scene sets IsOn, and the target sprite shows the data's on or off sprite.
/// </summary>
public class GameUISwitchSpriteIDButton : TallenorUIWidget<TallenorUISwitchSpriteButtonData>, IGameUIButtonIdentifier
{
	public GameButtonId buttonId = GameButtonId.None;
	public UISprite target;

	public GameButtonId ButtonId
	{
		get { return buttonId; }
	}

	public bool IsOn
	{
		get { return mIsOn; }
		set
		{
			mIsOn = value;
			UpdateContent();
		}
	}

	protected override void Init()
	{
		base.Init();
		if (target == null)
		{
			target = GetComponent<UISprite>();
		}
		UpdateContent();
	}

	protected override void UpdateContent()
	{
		if (target == null)
		{
			return;
		}
		string lSpriteName = mIsOn ? contentData.onSprite : contentData.offSprite;
		if (!string.IsNullOrEmpty(lSpriteName))
		{
			target.spriteName = lSpriteName;
		}
	}

	bool mIsOn = true;
}
