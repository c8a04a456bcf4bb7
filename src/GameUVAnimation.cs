/*
 * Scrolls the renderer material's texture leftward without end, starting after delayTime seconds;
 * the coroutine launched in Start only turns on the flag that Update polls.
 */
using UnityEngine;
using System.Collections;

public class GameUVAnimation : MonoBehaviour {

	private bool mShouldChangeUV = false;
	public float uvChangeSpeed = 1.0f;

	public float delayTime;

	// Use this for initialization
	void Start () {
		StartCoroutine(StartChangeUV());
	}
	
	// Update is called once per frame
	void Update () {

		if (mShouldChangeUV) {
			UpdateUvEffect();
		}
	} 

	IEnumerator StartChangeUV()
	{
		if (delayTime > 0f)
		{
			yield return new WaitForSeconds(delayTime);
		}
		mShouldChangeUV = true;
	}

	void UpdateUvEffect()
	{
		Vector2 tInitUv = GetComponent<Renderer> ().material.mainTextureOffset;
		float offsetX = tInitUv.x - Time.deltaTime * uvChangeSpeed;
		// The offset drops by uvChangeSpeed per second and jumps back to 1 once it falls below 0;
		// the vertical offset is set to 0 each frame.
		if (offsetX < 0) {
			offsetX = 1.0f;
		}
		tInitUv = new Vector2(offsetX, 0);
		GetComponent<Renderer>().material.mainTextureOffset = tInitUv;
	}
}
