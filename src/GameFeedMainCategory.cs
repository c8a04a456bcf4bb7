// The two feed scenes whose item bars list their own categories.
public enum GameFeedMainCategory { Indoor, Outdoor }
