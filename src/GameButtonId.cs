// The id a game button reports when it is clicked; None is a button without a job.
public enum GameButtonId
{
	None,
	Common_Back, Common_Home, Common_Map, Common_Music, Common_Next, Common_Store,
	Main_Start, Main_ForParents, Map_RoleSelection, Dress_To_Vote, Feed_Gift, Hospital_CloseCheckList,
	Race_Back, Race_ChangeCamera, Race_Continue, Race_Faster, Race_Jump, Race_Next, Race_Pause, Race_Reset, Race_Restart,
	SceneLock_LeftTime, SceneLock_UnLock, Scene_Fly, Scene_Race, UnlockTimePark,
	Store_Close, Store_GodMode, Store_Mini_BuySucceed, Store_Reset, Store_Restore, Store_Shop,
	Vote_SwitchToAward, Vote_left, Vote_right
}
