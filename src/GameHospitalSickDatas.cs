/*
 * Marks a patient-side object with its sick type for the tools' raycast checks. On Start it can
 * also re-place a UI object over a 3D point and randomize its child sprite.
 */
using UnityEngine;

public class GameHospitalSickDatas :MonoBehaviour {
	/// <summary>
	/// 工具所加的特效
	/// </summary>
	public UISprite targetEffectSprite {get;set;}
	public GameHospitalSickType mSickType;
	public bool isNeedInitPosition;
	public Vector3 mWoldPointVec;

	public bool isNeedRandomChildSprite;
	public HospitalRandomType hospitalType;
	public int mThornIndex;
	/// <summary>
	/// 听诊器需要添加特效的对象
	/// </summary>
	public GameObject targetUISpriteObj;
	/// <summary>
	/// 心脏粒子效果
	/// </summary>
	public ParticleSystem targetEffectParticle;
	void Start() {
		if(targetUISpriteObj != null) {
			targetEffectSprite = targetUISpriteObj.GetComponent<UISprite>();
		}
		if (isNeedInitPosition) {
			ResetTransPosition();
		}
		if (isNeedRandomChildSprite) {
			ResetChildSprite();
		}
	}
	/// <summary>
	/// 物品脱落后位置信息发生变化
	/// </summary>
	void ResetTransPosition() {
		// Projects the world point through the main camera to screen pixels, drops the depth, and
		// maps it back with the nearest parent Camera. This lands the UI object over mWoldPointVec
		// on screen, with z at 0.
		Vector3 vPos = Camera.main.WorldToScreenPoint(mWoldPointVec);
		vPos = new Vector3(vPos.x,vPos.y,0);
		Camera vUICamera = transform.GetComponentInParent<Camera>();
		vPos = vUICamera.ScreenToWorldPoint(vPos);
		vPos = new Vector3(vPos.x,vPos.y,0);
		transform.position = vPos;
	}
	/// <summary>
	/// 重置子sprite名字
	/// </summary>
	void ResetChildSprite() {
		string[] pSpriteArray;
		int pRandomIndex = 0;
		switch (hospitalType) {
			case HospitalRandomType.ThronType:
				pSpriteArray = new string[] { "Hospital_Thorn_1", "Hospital_Thorn_2" };
				// Random.Range with ints excludes the maximum, so the index is 0 or 1, and it is
				// kept in the public mThornIndex.
				mThornIndex = Random.Range(0, pSpriteArray.Length);
				// GetComponentInChildren checks this object too, so the first UISprite found,
				// possibly its own, is the one changed.
				UISprite pUIsprite = gameObject.GetComponentInChildren<UISprite>();
				pUIsprite.spriteName = pSpriteArray[mThornIndex];
				pUIsprite.MakePixelPerfect();
				// The position depends on the index: Thorn_1 (index 0) goes to (13, -2, 0), and
				// Thorn_2 (index 1) gets x = 9×1−3 = 6, so (6, 13, 0).
				if(pUIsprite.spriteName == "Hospital_Thorn_1") {
					pUIsprite.transform.localPosition = new Vector3(9*mThornIndex+13,-2,0);
				}else if(pUIsprite.spriteName == "Hospital_Thorn_2") {
					pUIsprite.transform.localPosition = new Vector3(9 * mThornIndex -3, 13, 0);
				}
				break;
			case HospitalRandomType.BlotType:
				pSpriteArray = new string[3];
				for (int i = 0; i < 3; i++) {
					// Blot names run from Hospital_Blot_1 to _3, while the woundplast names below
					// run from _0 to _6.
					pSpriteArray[i] = "Hospital_Blot_" + (i + 1).ToString();
				}
				pRandomIndex = Random.Range(0, pSpriteArray.Length);
				pUIsprite = gameObject.GetComponentInChildren<UISprite>();
				pUIsprite.spriteName = pSpriteArray[pRandomIndex];
				pUIsprite.MakePixelPerfect();
				break;
			case HospitalRandomType.WoundPlastType:
				pSpriteArray = new string[7];
				for (int i = 0; i < 7; i++) {
					pSpriteArray[i] = "Hospital_woundplast_" + (i).ToString();
				}
				pRandomIndex = Random.Range(0, pSpriteArray.Length);
				pUIsprite = gameObject.GetComponentInChildren<UISprite>();
				pUIsprite.spriteName = pSpriteArray[pRandomIndex];
				pUIsprite.MakePixelPerfect();
				break;
			case HospitalRandomType.WoundType:
				pSpriteArray = new string[] { "Hospital_hurt_1", "Hospital_hurt_2" };
				// WoundType also stores its 0 or 1 choice in mThornIndex. Any other hospitalType
				// value leaves the sprite unchanged.
				mThornIndex = Random.Range(0, pSpriteArray.Length);
				pUIsprite = gameObject.GetComponentInChildren<UISprite>();
				pUIsprite.spriteName = pSpriteArray[mThornIndex];
				pUIsprite.MakePixelPerfect();
				break;
		}
	}
}
