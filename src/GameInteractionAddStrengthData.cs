// What one feed interaction adds: to the power (food) and to the feeling (toys).
public class GameInteractionAddStrengthData
{
	public GameFeedCategory category;
	public int addPowerValue;
	public int addFeelingValue;

	public GameInteractionAddStrengthData(GameFeedCategory pCategory, int pAddPowerValue, int pAddFeelingValue)
	{
		category = pCategory;
		addPowerValue = pAddPowerValue;
		addFeelingValue = pAddFeelingValue;
	}
}
