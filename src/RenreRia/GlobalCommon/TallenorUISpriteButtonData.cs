using System;

namespace RenreRia.GlobalCommon
{
	// The sprites of a sprite button: its normal look and its look while pressed (empty for none).
	[Serializable]
	public class TallenorUISpriteButtonData
	{
		public string normalSprite;
		public string pressedSprite;

		public TallenorUISpriteButtonData()
		{
		}

		public TallenorUISpriteButtonData(string pNormalSprite, string pPressedSprite)
		{
			normalSprite = pNormalSprite;
			pressedSprite = pPressedSprite;
		}
	}
}
