using UnityEngine;

// One drop target of the strength pops: its slot, its position in UI space and the pop that holds it.
public struct StrengthPopTargetData
{
	public int index;
	public Vector3 pos;
	public Transform trans;

	public StrengthPopTargetData(int pIndex, Vector3 pPos, Transform pTrans)
	{
		index = pIndex;
		pos = pPos;
		trans = pTrans;
	}
}
