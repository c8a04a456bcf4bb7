using UnityEngine;
using System.Collections;

/// <summary>
/// The feed scene's stroke mode: while the finger drags over the stroke area on the pony, a finger effect follows it,
/// hearts pop up, and the scene is told stroking started or ended; the mode runs until ShouldStopStrokeMode.
/// </summary>
public class GameFeedStrokeController : MonoBehaviour
{
	public GameObject strokeHeartParticleSystemPrefab;
	public GameObject strokeFingerParticleSystemprefab;
	public GameObject strokeArea;
	// Seconds between two hearts while stroking, and how long a heart lives.
	public float heartInterval = 0.4f;
	public float heartLifeTime = 1.5f;

	public event System.Action<FeedEventType> onFeedStrokeEvent;

	public bool ShouldStopStrokeMode { get; set; }

	private bool mIsStroking;
	private GameObject mFingerEffect;
	private float mNextHeartTime;

	public IEnumerator ProcessStroke()
	{
		ShouldStopStrokeMode = false;
		if (strokeArea != null) strokeArea.SetActive(true);
		RaiseStrokeEvent(FeedEventType.StartDragStrokeTips);

		while (!ShouldStopStrokeMode)
		{
			yield return null;
		}

		SetStroking(false);
		if (mFingerEffect != null)
		{
			Destroy(mFingerEffect);
			mFingerEffect = null;
		}
		if (strokeArea != null) strokeArea.SetActive(false);
		RaiseStrokeEvent(FeedEventType.EndDragStrokeTips);
	}

	// A drag inside the stroke area strokes the pony (true); outside it stroking pauses (false).
	public bool OnProcessSceneDragStroke(DragGesture pDragGesture)
	{
		if (pDragGesture.Phase == ContinuousGesturePhase.Ended)
		{
			SetStroking(false);
			return false;
		}

		Vector3 hitPoint;
		bool onArea = HitStrokeArea(pDragGesture.Position, out hitPoint);
		SetStroking(onArea);
		if (!onArea) return false;

		if (mFingerEffect == null && strokeFingerParticleSystemprefab != null)
		{
			mFingerEffect = (GameObject)Instantiate(strokeFingerParticleSystemprefab);
			mFingerEffect.transform.parent = transform;
		}
		if (mFingerEffect != null) mFingerEffect.transform.position = hitPoint;

		if (strokeHeartParticleSystemPrefab != null && Time.time >= mNextHeartTime)
		{
			mNextHeartTime = Time.time + heartInterval;
			GameObject heart = (GameObject)Instantiate(strokeHeartParticleSystemPrefab);
			heart.transform.parent = transform;
			heart.transform.position = hitPoint;
			Destroy(heart, heartLifeTime);
		}
		return true;
	}

	private bool HitStrokeArea(Vector2 pScreenPos, out Vector3 pHitPoint)
	{
		pHitPoint = Vector3.zero;
		Camera camera = Camera.main;
		if (strokeArea == null || camera == null) return false;

		Ray ray = camera.ScreenPointToRay(pScreenPos);
		foreach (Collider collider in strokeArea.GetComponentsInChildren<Collider>())
		{
			RaycastHit hit;
			if (collider.enabled && collider.Raycast(ray, out hit, camera.farClipPlane))
			{
				pHitPoint = hit.point;
				return true;
			}
		}
		return false;
	}

	private void SetStroking(bool pStroking)
	{
		if (mIsStroking == pStroking) return;
		mIsStroking = pStroking;

		if (mFingerEffect != null)
		{
			foreach (ParticleSystem particle in mFingerEffect.GetComponentsInChildren<ParticleSystem>())
			{
				if (pStroking) particle.Play(); else particle.Stop();
			}
		}
		RaiseStrokeEvent(pStroking ? FeedEventType.StartStroking : FeedEventType.EndStroking);
	}

	private void RaiseStrokeEvent(FeedEventType pEventType)
	{
		if (onFeedStrokeEvent != null) onFeedStrokeEvent(pEventType);
	}
}
