using System;

namespace RenreRia.GlobalCommon
{
	// The sprites of an on/off switch button, set in its prefab.
	[Serializable]
	public class TallenorUISwitchSpriteButtonData
	{
		public string onSprite;
		public string offSprite;
	}
}
