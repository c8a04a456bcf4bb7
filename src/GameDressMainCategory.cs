// The steps of the dress-up flow.
public enum GameDressMainCategory { Dressup }
