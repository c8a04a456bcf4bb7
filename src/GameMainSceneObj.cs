using UnityEngine;

/// <summary>
/// Replays the pony and princess animations whenever the pony's ends, with the scene sound when
/// music is on.
/// </summary>
public class GameMainSceneObj : MonoBehaviour {

	public GameObject mPony;
	public GameObject mPrincess;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!mPony.GetComponent<Animation> ().isPlaying) {
			mPony.GetComponent<Animation> ().Play ();
			mPrincess.GetComponent<Animation> ().Play ();
			if (GameMainController.SharedController.MusicIsOn) {
				GetComponent<AudioSource> ().Play ();
			}
		}
	}
}
