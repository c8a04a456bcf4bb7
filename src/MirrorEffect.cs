// 镜子效果
using UnityEngine;

public class MirrorEffect : MonoBehaviour
{
	/// <summary>
	/// 镜子的UI.
	/// </summary>
	/// <value>镜子的UI.</value>
	public GameObject mirrorObj;

	/// <summary>
	/// 镜子效果的默认材料.
	/// </summary>
	/// <value>镜子效果的默认材料.</value>
	private Material mirrorMat;

	/// <summary>
	/// 镜子摄像头.
	/// </summary>
	/// <value>镜子摄像头.</value>
	public Camera mirrorCamera;

	/// <summary>
	/// 渲染纹理.
	/// </summary>
	/// <value>渲染纹理.</value>
	public RenderTexture screenRT;

	#region MonoBehaviour Functions

	void Start ()
	{
        if (mirrorObj == null)
        {
            return;
        }

		// Uses .material, which gives this renderer its own material instance, so other mirrors
		// keep their texture.
		mirrorMat = mirrorObj.GetComponent<MeshRenderer>().material;
	}
	
	void Update ()
	{
		// The mirror camera's render texture is re-applied to the mirror every frame. A null
		// mirrorObj disables this.
		if (mirrorMat != null)
		{
			mirrorMat.SetTexture("_MainTex", screenRT);
		}
	}

	/// <summary>
	/// 回收资源.
	/// </summary>
	void OnDestroy()
	{
		// Releases the GPU memory of the render texture and clears it as the active target.
		screenRT.Release();
		RenderTexture.active = null;

		screenRT = null;
	}

	#endregion
}
