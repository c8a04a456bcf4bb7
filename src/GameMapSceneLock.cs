/*
 * Tints every child mesh white when GameData allows entering targetSceneId, and light grey
 * otherwise. It checks at Start and rechecks unlocking every frame.
 */
using UnityEngine;

public class GameMapSceneLock : MonoBehaviour {

	
	public GameSceneId targetSceneId;
	
	private MeshRenderer[] mMeshRenderers;
	
	// Use this for initialization
	void Start () {
		mMeshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		
		changeLockStatus(GameData.SharedData.IsSceneAllowEnter(targetSceneId));
	}
	
	// Update is called once per frame
	void Update () {
		// Only unlocking is rechecked, so a scene that becomes locked again keeps its white tint.
		if(GameData.SharedData.IsSceneAllowEnter(targetSceneId))
		{
			changeLockStatus(true);	
		}
	}
	
	private void changeLockStatus( bool pSceneCanEnter )
	{
		if(pSceneCanEnter)
		{
			foreach(MeshRenderer pMesh in mMeshRenderers)
			{	
				// Writing through material sets the colour on each renderer's own material
				// instance, not on a shared asset.
				pMesh.material.color = new Color(1f, 1f, 1f);
			}
			
		}
		else
		{	
			foreach(MeshRenderer pMesh in mMeshRenderers)
			{	
				pMesh.material.color = new Color((200f / 255f), (200f / 255f), (200f / 255f));
			}
		
		}
	}
	
}
