/*
 * Plays a vanishing effect: the object keeps spinning about the world up axis while iTween shrinks
 * it to zero scale over showTimes seconds, and it is then destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

// ----------------------------------------------------------------------------
// Class Definitions
// ----------------------------------------------------------------------------

public class GameScaleEffect : MonoBehaviour {
	public float speed = 270; 
	public float showTimes = 1f;
	void Start(){
		StartCoroutine(AutoDisappear());
	}

	void Update () {
		transform.Rotate (Vector3.up, Time.deltaTime * speed ,Space.World);
	}
	
	IEnumerator AutoDisappear(){
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",Vector3.zero,"time",showTimes,"easetype",iTween.EaseType.easeOutCubic));
		// Waits for the same time as the tween, so the object is destroyed only once the shrink
		// has finished.
		yield return new WaitForSeconds(showTimes);
		Destroy(this.gameObject);
	}
}
