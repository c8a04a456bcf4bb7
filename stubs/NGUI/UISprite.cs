// Stand-in for NGUI's UISprite: keeps its atlas and sprite name (and the draw settings), sizes itself from the atlas; draws nothing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } } }
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } } }
	public bool isValid { get { return GetAtlasSprite() != null; } }
	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }
	public Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override void MakePixelPerfect()
	{
		var sp = GetAtlasSprite();
		if (sp == null) return;
		SizeToImage(sp.width + sp.paddingLeft + sp.paddingRight, sp.height + sp.paddingTop + sp.paddingBottom);
	}
}
