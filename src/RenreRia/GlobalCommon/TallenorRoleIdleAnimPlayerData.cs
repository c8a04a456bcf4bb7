using System.Collections.Generic;

// What an idle animation player plays: a basic idle, the special poses mixed in at a rate, how the specials are picked, and hooks on each animation.
namespace RenreRia.GlobalCommon
{
	public class TallenorRoleIdleAnimPlayerData
	{
		public enum AnimSwitchMode
		{
			SpecialRandom,				// any special, repeats allowed
			SpecialRandomDifferently,	// a special other than the last one
			SpecialOneByOneOnce			// the specials in order, each once
		}

		private AnimSwitchMode mSwitchMode;
		private float mSpecialAnimRate;
		private TallenorRoleIdleAnimData mBasicAnimData;
		private List<TallenorRoleIdleAnimData> mSpecialAnimDatas;
		private System.Action<TallenorRoleIdleAnimData> mAnimStartAction;
		private System.Action<TallenorRoleIdleAnimData> mAnimEndAction;

		public TallenorRoleIdleAnimPlayerData(AnimSwitchMode pSwitchMode, float pSpecialAnimRate, TallenorRoleIdleAnimData pBasicAnimData,
		                                      List<TallenorRoleIdleAnimData> pSpecialAnimDatas,
		                                      System.Action<TallenorRoleIdleAnimData> pAnimStartAction, System.Action<TallenorRoleIdleAnimData> pAnimEndAction)
		{
			mSwitchMode = pSwitchMode;
			mSpecialAnimRate = pSpecialAnimRate;
			mBasicAnimData = pBasicAnimData;
			mSpecialAnimDatas = pSpecialAnimDatas;
			mAnimStartAction = pAnimStartAction;
			mAnimEndAction = pAnimEndAction;
		}

		public AnimSwitchMode SwitchMode { get { return mSwitchMode; } }
		// chance (0..1) that a special follows the basic idle
		public float SpecialAnimRate { get { return mSpecialAnimRate; } }
		public TallenorRoleIdleAnimData BasicAnimData { get { return mBasicAnimData; } }
		public List<TallenorRoleIdleAnimData> SpecialAnimDatas { get { return mSpecialAnimDatas; } }
		public System.Action<TallenorRoleIdleAnimData> AnimStartAction { get { return mAnimStartAction; } }
		public System.Action<TallenorRoleIdleAnimData> AnimEndAction { get { return mAnimEndAction; } }
	}
}
