// The feed scene's settings for its strength pops, set in the scene's inspector and handed on to each pop.
[System.Serializable]
public class GameFeedPopData
{
}
