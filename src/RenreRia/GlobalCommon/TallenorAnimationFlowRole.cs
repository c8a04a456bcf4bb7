using UnityEngine;

// A role taking part in a scene's animation flow: its object and the name of its root bone.
namespace RenreRia.GlobalCommon
{
	public class TallenorAnimationFlowRole
	{
		private GameObject mRoleObject;
		private string mRootBoneName;

		public TallenorAnimationFlowRole(GameObject pRoleObject, string pRootBoneName)
		{
			mRoleObject = pRoleObject;
			mRootBoneName = pRootBoneName;
		}

		public GameObject RoleObject { get { return mRoleObject; } }
	}
}
