namespace RenreRia.GlobalCommon
{
	// The app shelf's state in the current scene; None when the scene shows no shelf.
	public enum AppShelfSceneStatus
	{
		None
	}
}
