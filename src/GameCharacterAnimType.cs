// The character animations of the race, fly, hospital and shower scenes, looked up in GameData.
public enum GameCharacterAnimType
{
	Common_Idle,
	Run_Walk,
	Race_Run, Race_Jump, Race_Crouch, Race_Win, Race_WinLoop, Race_Lose, Race_Collide,
	Fly_Idle, Fly_Glide, Fly_Sprint, Fly_Slow, Fly_SlowNormal, Fly_TakeOff,
	Hospital_CureIdle, Hospital_PainThron, Hospital_PainInjection, Hospital_Wash, Hospital_Recovery,
	Hospital_Thermometer, Hospital_Medicine, Hospital_MessionAllComplete,
	Shower_ShakeWater, Shower_StartFirst, Shower_UpdateFirst, Shower_EndFirst,
	Shower_StartSecond, Shower_UpdateSecond, Shower_EndSecond, Shower_Blower,
	Shower_SingelCompleteOnce, Shower_SingleComplete, Shower_AllComplete
}
