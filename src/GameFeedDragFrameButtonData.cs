/*
 * Holds a feed drag button's category, count display style and free-unlock flag. It passes the
 * name and style data to the base class, and its private setters fix every value once constructed.
 */
using ZenmeNia;

public class GameFeedDragFrameButtonData : GameUIDragButtonData
{
    public GameFeedDragFrameButtonData (string pName, GameFeedCategory pCategory, FeedCountStyleType pCountShowType, bool pAllowGetfree, GameUIDragButtonStyleData pStyleData) : base (pName, pStyleData)
    {
        FeedCountShowType = pCountShowType;
        AllowGetfree = pAllowGetfree;
        Category = pCategory;
    }

    // 是否允许免费解锁
    public bool AllowGetfree{
        get;
        private set;
    }

    // 当前按钮对应的类型
    public GameFeedCategory Category{
        get;
        private set;
    }

    // 数量显示的类型
    public FeedCountStyleType FeedCountShowType{
        get;
        private set;
    }
}
