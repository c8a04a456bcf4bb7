// The game's scenes. Saved keys use the names (scene unlocks, gesture icons), never the numbers.
public enum GameSceneId { Non, Main, Map, RoleSelection, Dressup, Makeup, FeedIndoor, FeedOutdoor, Race, Hospital, Shower, Photo, CoverShoot, Vote, Store }
