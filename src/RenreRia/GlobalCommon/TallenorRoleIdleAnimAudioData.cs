// The sound that goes with a role animation: an audio resource name and whether it loops.
namespace RenreRia.GlobalCommon
{
	public class TallenorRoleIdleAnimAudioData
	{
		private string mAudioResourceName;
		private bool mAudioIsLoop;

		public TallenorRoleIdleAnimAudioData(string pAudioResourceName, bool pAudioIsLoop = false)
		{
			mAudioResourceName = pAudioResourceName;
			mAudioIsLoop = pAudioIsLoop;
		}

		public string AudioResourceName { get { return mAudioResourceName; } }
		public bool AudioIsLoop { get { return mAudioIsLoop; } }
	}
}
