/*
 * Moves a root transform away from its starting spot by an offset given in viewport units, so
 * content shifts by fractions of the screen whatever the resolution. The starting world position,
 * its viewport point and the camera that renders the root's layer are captured whenever the root
 * is assigned, either at Start or through EvadedRootTrans. Update reapplies the offset only when
 * it has changed since the last move. Each axis is enabled separately, and a disabled axis keeps
 * the root's current world coordinate.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

// ----------------------------------------------------------------------------
// Class Definitions
// ----------------------------------------------------------------------------

[AddComponentMenu("Game/Common/Scene Content Auto-Evade")]
public class GameSceneContentAutoEvade : MonoBehaviour
{
	public Transform evadedRootTrans = null;
	public bool evadedHorizontally = false;
	public bool evadedVertically = false;
	public Vector2 evadedOffset = Vector2.zero;
		
	Vector3 mEvadedRootOriginPos;
	Vector3 mEvadedRootOriginViewportPoint;
	Camera mEvadedRootInCamera;
	
	Vector2 mLastOffset = Vector2.zero;
	
	void Start ()
	{
		if ( evadedRootTrans == null ) {
			EvadedRootTrans = transform;
		}
		else {
			EvadedRootTrans = evadedRootTrans;
		}
	}
	
	public Transform EvadedRootTrans {
		set {
			evadedRootTrans = value;
			if ( evadedRootTrans != null ) {
				mEvadedRootOriginPos = evadedRootTrans.position;
				mEvadedRootInCamera = NGUITools.FindCameraForLayer(evadedRootTrans.gameObject.layer);
				mEvadedRootOriginViewportPoint = mEvadedRootInCamera.WorldToViewportPoint(mEvadedRootOriginPos);
			}
		}
	}

	void Update ()
	{
		if ( evadedRootTrans == null ) {
			return;
		}
		
		if ( evadedOffset == mLastOffset ) {
			
			return;
		}
		
		
		// Example: an origin viewport point of (0.5, 0.5) and an offset of (0.2, 0) give a target
		// of (0.7, 0.5). The cast adds a z of 0, so the depth stays the origin's depth.
		Vector3 tViewport = mEvadedRootOriginViewportPoint + (Vector3)evadedOffset;
		Vector3 tEvadedWorldPos = RenreRia.GlobalCommon.TallenorGlobalDefs.GetWorldPosFromViewport(mEvadedRootInCamera, tViewport, mEvadedRootOriginPos.z);
		
		if ( evadedHorizontally ) {
			// A zero offset puts back the exact original coordinate instead of a value that has
			// gone through the camera and back.
			if ( evadedOffset.x == 0f ) {
				tEvadedWorldPos.x = mEvadedRootOriginPos.x;
			}
		}
		else
		{
			tEvadedWorldPos.x = evadedRootTrans.position.x;
		}
		
		if ( evadedVertically ) {
			if ( evadedOffset.y == 0f ) {
				tEvadedWorldPos.y = mEvadedRootOriginPos.y;
			}
		}
		else
		{
			tEvadedWorldPos.y = evadedRootTrans.position.y;
		}
		
		evadedRootTrans.position = tEvadedWorldPos;
		
		mLastOffset = evadedOffset;
	}
}
