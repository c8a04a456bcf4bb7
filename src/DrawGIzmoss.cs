/*
 * Draws a green line in the editor from this object to mNextTrans, when mNextTrans is assigned.
 */
using UnityEngine;

public class DrawGIzmoss : MonoBehaviour {
	public Transform mNextTrans;
	/// <summary>
	/// 编辑时调用  
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		if(mNextTrans!=null){
			Gizmos.DrawLine(transform.position,mNextTrans.position);
		}
	}
}
