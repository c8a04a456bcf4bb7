using RenreRia.GlobalCommon;

/// <summary>
/// A sprite button carrying the id, set in its prefab, that its scene dispatches clicks on.
/// </summary>
public class GameUISpriteIDButton : TallenorUISpriteButton, IGameUIButtonIdentifier
{
	public GameButtonId buttonId = GameButtonId.None;

	public GameButtonId ButtonId
	{
		get { return buttonId; }
	}
}
