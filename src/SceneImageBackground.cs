/*
 * Binds a UITexture to a texture asset held in a linked list node and loads it in a coroutine run
 * on a shared global helper. The constructor and SwitchLinkedAssetDataNode start
 * LoadBackgroundTexture, which waits for the asset to download and then takes a use of it for the
 * texture. CleanBackground gives that use back and asks the data to drop unused entries.
 * mIsCleaned and a check on the node stop a finished load from applying after a clean or a switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using RenreRia.GlobalCommon;

class SceneImageBackground
{
	/// <summary>
	/// Loading starts at once even if the asset is still downloading; a null node or value leaves
	/// the background empty.
	/// </summary>
	public SceneImageBackground(UITexture pUiBackground, LinkedListNode<CocoAssetRefData> pLinkedAssetDataNode) {
		mUiBackground = pUiBackground;
		mLinkedAssetDataNode = pLinkedAssetDataNode;	
		mIsCleaned = false;
		TallenorGlobalDefs.ShareGlobalHelper.StartCoroutine(LoadBackgroundTexture());	
	}
		
	public void CleanBackground()
	{
		// No texture means no use was taken, so nothing is released, but the flag still blocks a
		// pending load.
		if ( mUiBackground.mainTexture == null ) {
			mIsCleaned = true;
			return;
		}
		
		mUiBackground.mainTexture = null;
		
		CocoAssetRefData backgroundData = mLinkedAssetDataNode.Value;
		if ( backgroundData != null )
		{
			if ( backgroundData is CocoAssetBundleAssetRefData<Texture2D> ) 
			{
				CocoAssetBundleAssetRefData<Texture2D> lAssetBundleData = (CocoAssetBundleAssetRefData<Texture2D>) backgroundData;
				lAssetBundleData.UnuseAsset();
			}
			else if ( backgroundData is TallenorTextureRefData )
			{
				TallenorTextureRefData lTextureData = (TallenorTextureRefData) backgroundData;
				lTextureData.UnuseTexture();
			}
			
			backgroundData.CleanAllUnusedDatas();
		}
		
		mIsCleaned = true;
	}
	
	public UITexture UiBackground {
		get {return mUiBackground;}
	}
	
	public LinkedListNode<CocoAssetRefData> LinkedAssetDataNode {
		get {return mLinkedAssetDataNode;}
	}
	
	public bool BackgroundIsUpdated {
		get {return ( mUiBackground.mainTexture != null );}
	}
	
	public void SwitchLinkedAssetDataNode(LinkedListNode<CocoAssetRefData> pAssetDataNode) {
		// For the same node the current texture is kept and nothing is reloaded.
		if ( pAssetDataNode == mLinkedAssetDataNode ) {
			return;
		}
		
		CleanBackground();		
		
		// Reset after CleanBackground so the new load is allowed to apply.
		mIsCleaned = false;
		mLinkedAssetDataNode = pAssetDataNode;
		
		TallenorGlobalDefs.ShareGlobalHelper.StartCoroutine(LoadBackgroundTexture());
	}
	
	IEnumerator LoadBackgroundTexture(){
		
		if ( mLinkedAssetDataNode == null ) {
			yield break;
		}
		
		LinkedListNode<CocoAssetRefData> lLoadingNode = mLinkedAssetDataNode;
		CocoAssetRefData backgroundData = mLinkedAssetDataNode.Value;
		if ( backgroundData == null ) {
			yield break;
		}
		
		while ( !backgroundData.IsDownloaded ) {
			yield return new WaitForEndOfFrame();
		}
		
		// A switch to another node during the wait leaves the picture to that node's own load.
		if ( !mIsCleaned && lLoadingNode == mLinkedAssetDataNode ) {
			UpdateBackgroundTexture();
		}

		// Requested after every finished wait, even when the texture was not applied.
		GameMainController.SharedController.RequestCleanAssets();
		
	}
	
	void UpdateBackgroundTexture() {
		Texture2D lTexture = null;
		
		if ( mLinkedAssetDataNode.Value is CocoAssetBundleAssetRefData<Texture2D> ) {
			CocoAssetBundleAssetRefData<Texture2D> lAssetBundleData = (CocoAssetBundleAssetRefData<Texture2D>) mLinkedAssetDataNode.Value;
			lTexture = lAssetBundleData.UseAsset();
		}
		else if ( mLinkedAssetDataNode.Value is TallenorTextureRefData ) {
			TallenorTextureRefData lTextureData = (TallenorTextureRefData) mLinkedAssetDataNode.Value;
			lTexture = lTextureData.UseTexture();
		}
		
		// An unknown data type or a missing texture leaves the current picture unchanged.
		if ( lTexture != null && mUiBackground != null ) {
			mUiBackground.mainTexture = lTexture;
			mUiBackground.name = lTexture.name;
			TallenorGlobalDefs.NormalizeUITextureUVRect(mUiBackground, false);
		}
	}
	
	UITexture mUiBackground;
	LinkedListNode<CocoAssetRefData> mLinkedAssetDataNode;
	bool mIsCleaned;
}
