// The track zones of the race that change a runner's movement.
public enum GameInteractionType { JumpLimit, JumpLimitResum, EndLine }
