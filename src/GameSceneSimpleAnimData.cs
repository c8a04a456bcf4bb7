// A character animation of the race, hospital and shower scenes: its clip name and the sound played with it (empty for none).
public class GameSceneSimpleAnimData {
	private string mAnimName;
	private string mAudioName;

	public GameSceneSimpleAnimData(string pAnimName, string pAudioName) {
		mAnimName = pAnimName;
		mAudioName = pAudioName;
	}

	public string AnimName { get { return mAnimName; } }
	public string AudioName { get { return mAudioName; } }
}
