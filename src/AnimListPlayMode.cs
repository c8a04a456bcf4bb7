// How a queue of character animations is played: in turn, cycling, or picked at random.
public enum AnimListPlayMode { OneByOneCycle, RandomList }
