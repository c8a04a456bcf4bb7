using System.Collections;
using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// Runs one purchase or restore through the plug-in manager's billing, then reports
/// onProcessFinished and removes itself.
/// </summary>
public class GameStoreProductPurchase : MonoBehaviour
{
	public delegate void OnProcessFinished();

	public OnProcessFinished onProcessFinished;

	// The product is granted by GameData.PurchaseStoreProduct only when the billing reports it paid.
	public IEnumerator ProcessPreviewPurchase(TallenorStoreProductItemData pProductData)
	{
		GamePluginManager vPluginManager = GamePluginManager.ShareManager;
		yield return vPluginManager.StartCoroutine(vPluginManager.StoreKitPurchaseProduct(pProductData.BundleId));
		ProcessFinished();
	}

	public IEnumerator ProcessRestore()
	{
		GamePluginManager vPluginManager = GamePluginManager.ShareManager;
		yield return vPluginManager.StartCoroutine(vPluginManager.StoreKitRestore());
		ProcessFinished();
	}

	void ProcessFinished()
	{
		if (onProcessFinished != null)
		{
			onProcessFinished();
		}
		Destroy(gameObject);
	}
}
