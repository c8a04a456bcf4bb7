/*
 * Pops up a judge speech bubble. InitUI sets the text, picks a random judge icon and hides the
 * label. Start's coroutine then slides the panel up, enables the typewriter, holds three seconds,
 * slides the panel back and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class NpcWordTipController : MonoBehaviour {

	public GameObject mWordPanel;
	public UISprite mNpcIcon;
	public UILabel mWordLabel;
	public TypewriterEffect wordEffect;

	private	bool isWordOver;

	private string[] npcNames =
	{
		"jury1",
		"jury2",
		"jury3"
	};

	// Use this for initialization
	void Start () {
		StartCoroutine (startShowAnim ());
	}

	public void InitUI(string word)
	{
        mNpcIcon.spriteName = npcNames[UnityEngine.Random.Range(0, npcNames.Length)];
		mWordLabel.text = word;
		wordEffect.enabled = false;
		wordEffect.charsPerSecond = 15;
		mWordLabel.gameObject.SetActive (false);
	}

	IEnumerator startShowAnim()
	{
		if (GameMainController.SharedController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource (this.gameObject, "9.03",	false);
		}
		// MoveFrom starts the panel 300 local units below its placed y and brings it back up over
		// 0.5 s, which the following wait matches.
		iTween.MoveFrom (mWordPanel, iTween.Hash ("y", -300,  "time", 0.5f,  "islocal", true));
		yield return new WaitForSeconds (0.5f);

		wordEffect.enabled = true;
		mWordLabel.gameObject.SetActive (true);
		wordEffect.onFinished.Add(new EventDelegate(()=>{
			isWordOver = true;
		}));
		yield return new WaitForSeconds (3f);

		iTween.MoveTo (mWordPanel, iTween.Hash ("y", -300,  "time", 0.5f,  "islocal", true));
		yield return new WaitForSeconds (0.5f);
		this.gameObject.SetActive (false);
		Destroy (this.gameObject);
	}

	void OnDestroy(){
		GameGlobalDefs.StopAudioSource (this.gameObject);
	}
}
