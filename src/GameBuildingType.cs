// The kind of a map building (no value is named in the code).
public enum GameBuildingType { }
