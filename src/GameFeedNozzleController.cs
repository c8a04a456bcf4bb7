/*
 * The UI drag and the scene drag both end in ProcessNozzleDrag, which moves the nozzle object held
 * by GameFoodController and sets the pony wet or dry on each drag update. The splash object is
 * made once on the pony and afterwards only played or stopped;
 * DestroyCharacterNozzleParticleSystem removes it.
 */
using UnityEngine;

/// <summary>
/// The outdoor scene's water nozzle: a drag moves the nozzle under the finger, and while the finger is over the pony
/// its splash effect plays on it; the drag's end or ShouldStopNozzleMode stops the water.
/// </summary>
public class GameFeedNozzleController : MonoBehaviour
{
	public Transform characterTrans;
	public GameObject characterParticleSystemPrefab;

	private bool mShouldStopNozzleMode;
	private GameObject mCharacterParticleObject;

	public bool ShouldStopNozzleMode
	{
		get { return mShouldStopNozzleMode; }
		set
		{
			mShouldStopNozzleMode = value;
			if (value) SetCharacterWet(false);
		}
	}

	public void OnProcessUIDragNozzle(ContinuousGesturePhase pPhase, Vector2 pScreenPosition)
	{
		ProcessNozzleDrag(pPhase, pScreenPosition);
	}

	public void OnProcessSceneDragNozzle(DragGesture pDragGesture)
	{
		ProcessNozzleDrag(pDragGesture.Phase, pDragGesture.Position);
	}

	public void DestroyCharacterNozzleParticleSystem()
	{
		if (mCharacterParticleObject != null)
		{
			Destroy(mCharacterParticleObject);
			mCharacterParticleObject = null;
		}
	}

	private void ProcessNozzleDrag(ContinuousGesturePhase pPhase, Vector2 pScreenPosition)
	{
		// A new drag clears the stop flag, so a stop set mid-drag holds only until the finger
		// lifts and touches again.
		if (pPhase == ContinuousGesturePhase.Started) mShouldStopNozzleMode = false;
		if (pPhase == ContinuousGesturePhase.Ended || mShouldStopNozzleMode)
		{
			SetCharacterWet(false);
			return;
		}

		Camera camera = Camera.main;
		if (camera == null) return;
		Ray ray = camera.ScreenPointToRay(pScreenPosition);

		// The nozzle keeps its height and follows the finger in that horizontal plane.
		GameObject nozzle = GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Nozzle);
		if (nozzle != null && Mathf.Abs(ray.direction.y) > 0.0001f)
		{
			// This is the distance along the ray to the nozzle's height. With the camera at y 10,
			// the nozzle at y 0 and a ray going down 0.5 per unit, it is (0 - 10) / -0.5 = 20. A
			// ray pointing away gives a negative distance, and the nozzle stays put.
			float distance = (nozzle.transform.position.y - ray.origin.y) / ray.direction.y;
			if (distance > 0f) nozzle.transform.position = ray.origin + ray.direction * distance;
		}

		bool overCharacter = false;
		RaycastHit hit;
		if (characterTrans != null && Physics.Raycast(ray, out hit, camera.farClipPlane))
		{
			// A hit on any child collider of the pony counts as a hit on the pony.
			overCharacter = hit.transform == characterTrans || hit.transform.IsChildOf(characterTrans);
		}
		SetCharacterWet(overCharacter);
	}

	private void SetCharacterWet(bool pWet)
	{
		if (pWet && mCharacterParticleObject == null && characterParticleSystemPrefab != null && characterTrans != null)
		{
			mCharacterParticleObject = (GameObject)Instantiate(characterParticleSystemPrefab);
			mCharacterParticleObject.transform.parent = characterTrans;
			mCharacterParticleObject.transform.localPosition = Vector3.zero;
		}
		if (mCharacterParticleObject == null) return;
		foreach (ParticleSystem particle in mCharacterParticleObject.GetComponentsInChildren<ParticleSystem>())
		{
			if (pWet) particle.Play(); else particle.Stop();
		}
	}
}
