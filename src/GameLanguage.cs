// The languages the game is localised in; English when the device's is none of them.
public enum GameLanguage { English, ChineseSimplified, ChineseTraditional, Japanese, Korean, Russia }
