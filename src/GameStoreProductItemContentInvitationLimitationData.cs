using RenreRia.GlobalCommon;

/// <summary>
/// Store content that lifts the invitation limit.
/// </summary>
public class GameStoreProductItemContentInvitationLimitationData : TallenorStoreProductItemContentBaseData
{
	public override bool IsObtained
	{
		get { return GameData.SharedData.InvitationTimesLimitationIsReleased; }
	}

	public override void Release()
	{
		GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
	}
}
