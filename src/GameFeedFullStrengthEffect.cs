/*
 * Plays a one-shot burst when enabled, running two coroutines side by side. Two wind transforms
 * are set to their start scales, then grow to their end scales while fading out over
 * windTweenerTime. Two light transforms rotate by set Euler amounts at constant speed while fading
 * out over lightTweenerTime. Nothing repeats; each coroutine ends after waiting its tween time.
 */
using UnityEngine;
using System.Collections;

public class GameFeedFullStrengthEffect : MonoBehaviour {

    public Transform wind01;
    public float wind01FromScale;
    public float wind01ToScale;
    public Transform wind02;
    public float wind02FromScale;
    public float wind02ToScale;
    public float windTweenerTime;

    public Transform light01;
    public Vector3 light01AddEluerAngles;
    public Transform light02;
    public Vector3 light02AddEluerAngles;
    public float lightTweenerTime;

	// Use this for initialization
	void Start () {
        StartCoroutine(this.PlayWindEffect());
        StartCoroutine(this.PlayLightEffect());
	}
	
	// Update is called once per frame
	void Update () {
	}

    IEnumerator PlayWindEffect()
    {
        // The start scale is set directly so the tween always begins from wind01FromScale,
        // whatever the prefab's scale.
        this.wind01.localScale = Vector3.one * this.wind01FromScale;
        iTween.ScaleTo(this.wind01.gameObject, Vector3.one * this.wind01ToScale, this.windTweenerTime);
        iTween.FadeTo(this.wind01.gameObject, 0.0f, this.windTweenerTime);

        this.wind02.localScale = Vector3.one * this.wind02FromScale;
        iTween.ScaleTo(this.wind02.gameObject, Vector3.one * this.wind02ToScale, this.windTweenerTime);
        iTween.FadeTo(this.wind02.gameObject, 0.0f, this.windTweenerTime);
        
        // The tweens run on their own; this wait only keeps the coroutine alive until they finish.
        yield return new WaitForSeconds(windTweenerTime);
    }

    IEnumerator PlayLightEffect()
    {
        // RotateAdd rotates relative to the current angles with linear easing. For example, an
        // amount of (0,0,360) gives one full turn over lightTweenerTime.
        iTween.RotateAdd(this.light01.gameObject, iTween.Hash("amount", light01AddEluerAngles, "time", lightTweenerTime, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(this.light01.gameObject, 0.0f, this.lightTweenerTime);
        
        iTween.RotateAdd(this.light02.gameObject, iTween.Hash("amount", light02AddEluerAngles, "time", lightTweenerTime, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(this.light02.gameObject, 0.0f, this.lightTweenerTime);
        
        yield return new WaitForSeconds(lightTweenerTime);
    }
}
