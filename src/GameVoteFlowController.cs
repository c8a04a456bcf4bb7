/// <summary>
/// Process-wide singleton, reached through Instacne, holding two vote-flow flags: whether the vote
/// screen was reached through the dress-up screen, and whether the dress-up entry tip was shown.
/// The lazily created instance starts with both flags false.
/// </summary>
public class GameVoteFlowController
{
    //单例实例对象变量
    private static GameVoteFlowController _instance;
    /// <summary>
    /// 是否已经经过装扮界面进入投票界面
    /// </summary>
    public bool haveEnterDressToEnterVote;
    /// <summary>
    /// 是否展示过进入装扮界面的tips
    /// </summary>
    public bool haveShowEnterDressTip;

    private GameVoteFlowController()
    {
        //初始化变量值
        haveEnterDressToEnterVote = false;
        haveShowEnterDressTip = false;
    }

    /// <summary>
    /// 获取实例对象的静态属性
    /// </summary>
    public static GameVoteFlowController Instacne
    {
        get
        {
            //若_instance对象不存在，则新建一个
            if (_instance == null)
            {
                _instance = new GameVoteFlowController();
            }
            return _instance;
        }
    }
}
