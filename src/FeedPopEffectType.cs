// The look of a feed scene's strength pop; the scene hands it on to each pop (no value is named in the code).
public enum FeedPopEffectType { }
