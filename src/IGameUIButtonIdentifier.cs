/// <summary>
/// A game UI button that reports which button it is, for the scene managers' ProcessButtonClick.
/// </summary>
public interface IGameUIButtonIdentifier
{
	GameButtonId ButtonId { get; }
}
