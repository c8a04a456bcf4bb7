/*
 * Spins its game object every frame about its own forward (Z) axis by rotateSpeed degrees, so the
 * turn rate follows the frame rate.
 */
using UnityEngine;
using RenreRia.GlobalCommon;


// ----------------------------------------------------------------------------
// Class Definitions
// ----------------------------------------------------------------------------

public class GameRotateSelf : MonoBehaviour {
	public float rotateSpeed = 0f;

	void Update () {
		this.gameObject.transform.Rotate(Vector3.forward,rotateSpeed);
	}
}
