// The sound effects of the race, hospital and shower scenes.
public enum GameAudioClipType
{
	/// <summary>
	/// With no explicit values, the members are numbered 0, 1, 2 and so on in declaration order, so
	/// AllCompleteAudio is 0 and Race_TimeCutAudio is 1. Adding or reordering a member shifts every
	/// later number, which matters wherever these values are kept as integers.
	/// </summary>
	AllCompleteAudio,
	Race_TimeCutAudio, Race_GetCoinAudio, Race_GetFlyPropAudio, Race_GetPropAudio, Race_CollideObstacleAudio,
	Race_JumpAudio, Race_CrouchAudio, Race_CollideEndAudio, Race_ScoreAddingAudio, Race_FontUIFallEffectAudio,
	Race_ShowSysUIAudio,
	/// <summary>
	/// The hospital group follows Race_ShowSysUIAudio (11), so Hospital_CureListShowAudio is 12.
	/// </summary>
	Hospital_CureListShowAudio, Hospital_MessionCompleteAudio, Hospital_MessionCompletePersonAudio,
	Hospital_SingleCompleteAudio, Hospital_TapToolAudio, Hospital_ClipCollideAudio, Hospital_InjectionWorkAudio,
	Hospital_InjectionOrClipPersonAudio, Hospital_WashAudion, Hospital_InPlateAudio, Hospital_SprayAudio,
	Hospital_SprayPersonAudio, Hospital_ThermometerAudio, Hospital_WoundplastWorkAudio, Hospital_HeartWorkAudio,
	Hospital_SpliceBoneAudio, Hospital_XRayMachineMoveAudio, Hospital_XRayFindAudio, Hospital_EatMedcineAudio,
	Hospital_EatMedcinePersonAudio, Hospital_SickPersonAudio, Hospital_RecoveryPersonAudio,
	/// <summary>
	/// The 22 hospital members take 12 to 33, so Shower_ToolFinishedAudio is 34 and
	/// Shower_TapBubbleAudio is 45, the last.
	/// </summary>
	Shower_ToolFinishedAudio, Shower_BrushMoveAudio, Shower_BrushDropAudio, Shower_ShampooMoveAudio,
	Shower_NozzleWorkAudio, Shower_TowelWorkAudio, Shower_BlowerWorkAudio, Shower_FlourWorkAudio,
	Shower_PerfumeWorkAudio, Shower_TipAudio, Shower_TapBubbleAudio
}
