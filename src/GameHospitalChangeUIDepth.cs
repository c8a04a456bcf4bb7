/*
 * Raises or restores NGUI widget depths, so a held button draws above its neighbours. If the
 * inspector lists no widgets, this object's own widget is used, raised by 10.
 */
using UnityEngine;

public class GameHospitalChangeUIDepth : MonoBehaviour 
{
	//目标物体
	public UIWidget[] targetUIWidgets;

	//目标层级
	public int[] targetUIDepths;

	//默认层级
	public int[] resumeUIDepths;

	// Use this for initialization
	void Start () 
	{
		//己的UISprite和层级
		if(targetUIWidgets.Length == 0)
		{
			//先设置默认情况，所有的状态全部为一样的
			targetUIWidgets = new UIWidget[1];
			targetUIWidgets[0] = transform.GetComponent<UIWidget>();

			targetUIDepths = new int[1];
			// For example, depth 5 becomes 15 while raised.
			targetUIDepths[0] = targetUIWidgets[0].depth + 10;

			resumeUIDepths = new int[1];
			resumeUIDepths[0] = targetUIWidgets[0].depth;
		}
	}

	//pstatus  true为切换成删除的状态，false是回复到原始状态
	public void ChangeUIDepth(bool pIsChangeOrResume)
	{
		int tIndex = targetUIWidgets.Length;
		if(pIsChangeOrResume)
		{
			for(int i = 0; i < tIndex; i++)
			{
				// The arrays are read by the same index, so the depth arrays must be at least as
				// long as targetUIWidgets.
				targetUIWidgets[i].depth = targetUIDepths[i];
			}
		}
		else
		{
			for(int i = 0; i < tIndex; i++)
			{
				targetUIWidgets[i].depth = resumeUIDepths[i];
			}
		}
	}
}
