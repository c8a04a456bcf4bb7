/*
 * Hides the gift object when no gift feed remains. Otherwise it runs a coroutine that replays the
 * Animation at random 2–4 second gaps, but only while NeedPlayAnimation is true.
 */
using UnityEngine;
using System.Collections;

public class GameMapGiftController : MonoBehaviour
{
	private bool pActiveAnimation = false;
	// Use this for initialization
	void Start ()
	{
		int pGiftCount = GameData.SharedData.FeedRemainingCount (GameFeedCategory.Gift);
		if (pGiftCount <= 0) {
			gameObject.SetActive (false);		
		} else {
			pActiveAnimation = true;
			StartCoroutine (PlayAnimation ());
		}
	}

	bool mNeedPlayAnimation;

	public bool NeedPlayAnimation {
		get { return mNeedPlayAnimation; }
		set { mNeedPlayAnimation = value; }
	}
	
	private IEnumerator PlayAnimation ()
	{
		// pTime is the earliest time of the next play; starting at 0 lets the first check pass at
		// once.
		float pTime = 0;

		while (pActiveAnimation) {
			if (NeedPlayAnimation && pTime < Time.time) {
				pTime = Time.time + Random.Range (2f, 4f);
				GetComponent<Animation> ().Play ();
			}				
			
			yield return new WaitForEndOfFrame ();
		}
	}
	
}
