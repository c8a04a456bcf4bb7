namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// One content of a store product: what buying it releases, and whether that is already released.
	/// </summary>
	public abstract class TallenorStoreProductItemContentBaseData
	{
		// 内容是否已获得
		public abstract bool IsObtained { get; }

		// 释放内容
		public abstract void Release();
	}
}
