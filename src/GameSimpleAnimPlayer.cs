using UnityEngine;

public class GameSimpleAnimPlayer : MonoBehaviour {
	public string[] mTargetAnimNames;
	// Use this for initialization
	void Start () {
	
	}
	private float mPlayDuration;
	// Update is called once per frame
	void Update () {
		// mPlayDuration starts at 0, so a clip plays on the first frame. Each next random pick
		// waits out the full length of the previous clip.
		if(mPlayDuration < Time.time){
			int pRandom = Random.Range(0, mTargetAnimNames.Length);
			// 获取要播放的animation
			AnimationClip pClip = GetComponent<Animation>().GetClip(mTargetAnimNames[pRandom]);
			// 计算animation长度
			float pTime = pClip.length;
			// 播放至指定时间
			GetComponent<Animation>().Play(mTargetAnimNames[pRandom]);
			// 重置时间
			mPlayDuration = Time.time + pTime;
		}
	}
}
