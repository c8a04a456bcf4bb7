using RenreRia.GlobalCommon;

/// <summary>
/// Store content that unlocks every role.
/// </summary>
public class GameStoreProductItemRoleData : TallenorStoreProductItemContentBaseData
{
	public override bool IsObtained
	{
		get { return GameData.SharedData.isRoleObtained(); }
	}

	public override void Release()
	{
		GameData.SharedData.UnlockAllRole();
	}
}
