// A role animation: its clip name, the sound played with it, and the animation that follows it when it ends.
namespace RenreRia.GlobalCommon
{
	public class TallenorRoleIdleAnimData
	{
		private string mAnimName;
		private TallenorRoleIdleAnimAudioData mAnimAudioData;
		private TallenorRoleIdleAnimData mFollowAnimData;

		public TallenorRoleIdleAnimData(string pAnimName, TallenorRoleIdleAnimAudioData pAnimAudioData, TallenorRoleIdleAnimData pFollowAnimData)
		{
			mAnimName = pAnimName;
			mAnimAudioData = pAnimAudioData;
			mFollowAnimData = pFollowAnimData;
		}

		public string AnimName { get { return mAnimName; } }
		// null when the animation plays silently
		public TallenorRoleIdleAnimAudioData AnimAudioData { get { return mAnimAudioData; } }
		// played by the idle player right after this one has run to its end; null to pick the next idle animation
		public TallenorRoleIdleAnimData FollowAnimData { get { return mFollowAnimData; } }
	}
}
