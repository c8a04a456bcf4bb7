using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shower's bubble emitter, carried with the camera rig: it lets bubbles out at random points of its box, and
/// they rise and are removed after their life time.
/// </summary>
public class GameBubbleEmitController : MonoBehaviour
{
	public GameObject bubblePrefab;
	public float emitInterval = 0.6f;
	public int maxBubbleCount = 8;
	// Half the size of the box, around this object, where bubbles appear.
	public Vector3 emitRange = new Vector3(1f, 0.5f, 0.5f);
	public float riseSpeed = 0.3f;
	public float bubbleLifeTime = 4f;

	private List<GameObject> mBubbles = new List<GameObject>();
	private List<float> mBubbleDeathTimes = new List<float>();
	private float mNextEmitTime;

	void Update()
	{
		for (int i = mBubbles.Count - 1; i >= 0; i--)
		{
			// A bubble popped by a tap is already gone.
			if (mBubbles[i] == null || Time.time >= mBubbleDeathTimes[i])
			{
				if (mBubbles[i] != null) Destroy(mBubbles[i]);
				mBubbles.RemoveAt(i);
				mBubbleDeathTimes.RemoveAt(i);
				continue;
			}
			mBubbles[i].transform.position += Vector3.up * riseSpeed * Time.deltaTime;
		}

		if (bubblePrefab == null || Time.time < mNextEmitTime || mBubbles.Count >= maxBubbleCount) return;
		mNextEmitTime = Time.time + emitInterval;

		GameObject bubble = (GameObject)Instantiate(bubblePrefab);
		bubble.transform.parent = transform;
		bubble.transform.localPosition = new Vector3(Random.Range(-emitRange.x, emitRange.x), Random.Range(-emitRange.y, emitRange.y), Random.Range(-emitRange.z, emitRange.z));
		mBubbles.Add(bubble);
		mBubbleDeathTimes.Add(Time.time + bubbleLifeTime);
	}
}
