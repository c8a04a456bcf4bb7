/*
 * Data for a building on the main map: its type, target scene, camera framing and colours. It also
 * helps play its animation and tint its renderers.
 */
using UnityEngine;

//! 游戏 -> 主地图 -> 主地图建筑物上挂载的数据
public class GameMainMapBuildingData : MonoBehaviour {

	public GameBuildingType bulidType;			//! 建筑物类型
	public Animation targetAnimation;			//! 动画变量
	public GameSceneId targetSceneId;			//! 要加载的场景id
	public Vector3 cameraTargetPos;				//! 镜头偏移量
	public Vector3 cameraTargetRotation;		//! 镜头角度矫正值
	public Color sceneLockedColor;				//! 锁定场景的建筑变色
	public Color sceneUnLockedColor;			//! 没锁定的场景建筑变色

	//! 设置动画速度

	public void SetAnimationSpeed ( float pTargetSpeed ) {

		if ( !targetAnimation) {
			return;
		}

		if ( targetAnimation.clip == null ) {
			return;
		}

		// The speed is set on the state named after the default clip, so other clips keep their
		// speed.
		string temp_name					=	targetAnimation.clip.name;
		targetAnimation[temp_name].speed	=	pTargetSpeed;

	}

	//! 播放建筑点击动画

	public void PlayTargetAnimation () {
		
		if ( !targetAnimation ) {
			return;
		}
		
		if ( targetAnimation.clip == null ) {
			return;
		}
		
		// A click during "click" does not restart it.
		if ( targetAnimation.IsPlaying( "click" ) ) {
			return;
		}

		targetAnimation.Play( "click" );
	}

	//! 根据场景改变建筑颜色 

	public void ChangeSceneBuildingColor ( bool pIsLock ) {

		// The renderers are looked up under the animation's object, so a building with no
		// Animation is left untinted.
		if ( ! targetAnimation ) {
			return;
		}

		Color temp_color	=	pIsLock ? sceneLockedColor : sceneUnLockedColor;

		MeshRenderer[] temp_meshRenderers	=	targetAnimation.GetComponentsInChildren<MeshRenderer>();

		if ( temp_meshRenderers.Length > 0 ) {

			for ( int i = 0; i < temp_meshRenderers.Length; i ++ ) {

				// Renderer.material makes a per-renderer material copy, so the tint does not touch
				// the shared asset.
				temp_meshRenderers[i].material.color	=	temp_color;
			
			}

		}

		SkinnedMeshRenderer[] temp_skinMeshRenderers	=	targetAnimation.GetComponentsInChildren<SkinnedMeshRenderer>();

		if ( temp_skinMeshRenderers.Length > 0 ) {

			for ( int i = 0; i < temp_skinMeshRenderers.Length; i ++ ) {

				temp_skinMeshRenderers[i].material.color	=	temp_color;

			}

		}
	}
}
