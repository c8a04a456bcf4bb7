namespace RenreRia.GlobalCommon
{
	// A shared reference to an asset that is made ready (downloaded) once and used by count; unused data is freed on clean.
	public abstract class CocoAssetRefData
	{
		public abstract bool IsDownloaded { get; }

		// Frees what is loaded but no longer used.
		public abstract void CleanAllUnusedDatas();
	}
}
