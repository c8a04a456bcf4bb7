/*
 * Shows the lock overlay while role RoleIndex is not obtained, rechecking every frame in Update.
 * changeSpr swaps the sprite between mSelectSpr and mNormalSpr depending on whether RoleIndex is
 * the currently selected role.
 */
using UnityEngine;

public class GameRoleLock : MonoBehaviour {

	public int RoleIndex;
	public GameObject RoleLockObj;
	public string mSelectSpr;
	public string mNormalSpr;	
	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.SharedData.isRoleObtained(RoleIndex)){
			RoleLockObj.SetActive(false);
		}else{
			RoleLockObj.SetActive(true);
		}
	}

	public void  changeSpr()
	{
		if (GameData.SharedData.CurSelectRoleIndex == RoleIndex) {
			GetComponent<UISprite>().spriteName = mSelectSpr;		
		} else {
			GetComponent<UISprite>().spriteName = mNormalSpr;		
		}
	}
}
