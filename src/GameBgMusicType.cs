// The background music tracks, one a group of scenes.
public enum GameBgMusicType { Activities, Contest, Cover, Map, Race }
