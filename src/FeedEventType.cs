// What the stroke controller reports to the feed scene.
public enum FeedEventType { StartDragStrokeTips, EndDragStrokeTips, StartStroking, EndStroking }
