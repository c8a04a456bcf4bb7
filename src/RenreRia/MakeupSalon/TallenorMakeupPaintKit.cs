using UnityEngine;

namespace RenreRia.MakeupSalon
{
	// A make-up brush on a texture: Paint stamps the brush at a UV point, joined to the stroke's last point; PaintEnd ends the stroke.
	public class TallenorMakeupPaintKit
	{
		private Texture2D mCanvas;
		private Color mBrushColor;
		private float mBrushRadius;
		private bool mIsPainting;
		private Vector2 mLastPixel;

		// pBrushRadius is in pixels of the canvas.
		public TallenorMakeupPaintKit(Texture2D pCanvas, Color pBrushColor, float pBrushRadius)
		{
			mCanvas = pCanvas;
			mBrushColor = pBrushColor;
			mBrushRadius = pBrushRadius;
		}

		public void Paint(Vector2 pUV)
		{
			Vector2 lPixel = new Vector2(pUV.x * mCanvas.width, pUV.y * mCanvas.height);
			if (!mIsPainting)
			{
				Stamp(lPixel);
			}
			else
			{
				// Stamps half a radius apart along the way, so a fast stroke leaves no gaps.
				float lSpacing = Mathf.Max(1.0f, mBrushRadius * 0.5f);
				int lSteps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(mLastPixel, lPixel) / lSpacing));
				for (int i = 1; i <= lSteps; i++)
				{
					Stamp(Vector2.Lerp(mLastPixel, lPixel, (float)i / lSteps));
				}
			}
			mLastPixel = lPixel;
			mIsPainting = true;
			mCanvas.Apply();
		}

		public void PaintEnd()
		{
			mIsPainting = false;
		}

		// A round brush, strongest at its centre and fading to its edge.
		void Stamp(Vector2 pCenter)
		{
			int lRadius = Mathf.CeilToInt(mBrushRadius);
			int lCenterX = Mathf.RoundToInt(pCenter.x);
			int lCenterY = Mathf.RoundToInt(pCenter.y);
			for (int y = Mathf.Max(0, lCenterY - lRadius); y <= Mathf.Min(mCanvas.height - 1, lCenterY + lRadius); y++)
			{
				for (int x = Mathf.Max(0, lCenterX - lRadius); x <= Mathf.Min(mCanvas.width - 1, lCenterX + lRadius); x++)
				{
					float lDistance = Vector2.Distance(pCenter, new Vector2(x, y));
					if (lDistance > mBrushRadius)
					{
						continue;
					}
					float lStrength = mBrushColor.a * (1.0f - lDistance / Mathf.Max(mBrushRadius, 1.0f));
					mCanvas.SetPixel(x, y, Color.Lerp(mCanvas.GetPixel(x, y), mBrushColor, lStrength));
				}
			}
		}
	}
}
