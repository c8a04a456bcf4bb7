/*
 * Style data holding only an item sprite name, passed straight to the base constructor.
 */
using ZenmeNia;

public class GameFeedDragFrameButtonStyleData : GameUIDragButtonStyleData
{
    public GameFeedDragFrameButtonStyleData (string pItemSpriteName) : base (pItemSpriteName)
    {

    }
}
