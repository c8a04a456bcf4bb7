// How a feed item's remaining count is limited and shown.
public enum FeedCountStyleType { None, HasShowCount, HasHideCount, NoCountLimit }
