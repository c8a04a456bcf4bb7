// A scene sound: its type, its audio resource name (empty for none) and the delay before it plays.
public class GameSceneSimpleAudioData {
	private GameAudioClipType mAudioType;
	private string mAudioName;
	private float mDelayTime;

	public GameSceneSimpleAudioData(GameAudioClipType pAudioType, string pAudioName, float pDelayTime) {
		mAudioType = pAudioType;
		mAudioName = pAudioName;
		mDelayTime = pDelayTime;
	}
}
