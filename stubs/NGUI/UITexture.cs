// Stand-in for NGUI's UITexture: keeps its texture, material, shader and uv rectangle (and the draw settings); draws nothing.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	public override Texture mainTexture
	{
		get { if (mTexture != null) return mTexture; return mMat != null ? mMat.mainTexture : null; }
		set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
	}
	public Material material { get { return mMat; } set { if (mMat != value) { mMat = value; MarkAsChanged(); } } }
	public Shader shader
	{
		// With no material or shader set, this stub gives null, unlike NGUI, which finds a default
		// shader.
		get { if (mMat != null) return mMat.shader; return mShader; }
		set { if (mShader != value) { mShader = value; MarkAsChanged(); } }
	}
	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; MarkAsChanged(); } } }

	public override void MakePixelPerfect()
	{
		var tex = mainTexture;
		if (tex == null) return;
		SizeToImage(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
	}
}
