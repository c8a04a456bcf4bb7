// The stages of a hospital tool, kept as an int: idle, picked (the tweezers' first stage), done.
public enum ItemStatusIndex { statusNone, statusEndDrag, statusEventFinish }
