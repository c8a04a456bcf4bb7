// Stand-in for NGUI's UIAtlas: a material and a list of named sprite rectangles, looked up by name; draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y;
	public int width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] float mPixelSize = 1f;
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }

	// A missing material is art the stand-in does not have: a blank material with a blank texture stands in for it.
	public Material spriteMaterial
	{
		get
		{
			if (mReplacement != null) return mReplacement.spriteMaterial;
			if (material == null)
			{
				material = new Material(Shader.Find("Unlit/Transparent Colored")) { name = name };
				material.mainTexture = new Texture2D(2, 2) { name = name };
			}
			return material;
		}
		set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; }
	}
	public Texture texture { get { return spriteMaterial.mainTexture; } }
	public float pixelSize { get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; } set { mPixelSize = value; } }

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value ?? new List<UISpriteData>(); }
	}

	public UISpriteData GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		foreach (var s in spriteList) if (s != null && s.name == spriteName) return s;
		return null;
	}

	public List<string> GetListOfSprites()
	{
		var names = new List<string>();
		foreach (var s in spriteList) if (s != null) names.Add(s.name);
		return names;
	}

	public void MarkAsChanged() { }
}
