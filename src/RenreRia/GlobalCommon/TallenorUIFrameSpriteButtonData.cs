using System;

namespace RenreRia.GlobalCommon
{
	// The sprites of a frame button (a category tab): normal, pressed, and the one shown while it is the selected tab.
	[Serializable]
	public class TallenorUIFrameSpriteButtonData : TallenorUISpriteButtonData
	{
		public string selectedSprite;

		public TallenorUIFrameSpriteButtonData()
		{
		}

		public TallenorUIFrameSpriteButtonData(string pNormalSprite, string pPressedSprite, string pSelectedSprite) : base(pNormalSprite, pPressedSprite)
		{
			selectedSprite = pSelectedSprite;
		}
	}
}
