using UnityEngine;

namespace RenreRia.GlobalCommon
{
	// An NGUI sprite button: its target sprite shows the data's normal sprite, or the pressed one while held.
	public class TallenorUISpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
	{
		public UISprite target;

		public virtual int Depth
		{
			get { return target.depth; }
			set { target.depth = value; }
		}

		public override bool Pressed
		{
			get { return base.Pressed; }
			set
			{
				base.Pressed = value;
				UpdateContent();
			}
		}

		protected override void Init()
		{
			base.Init();
			if (target == null)
			{
				target = GetComponent<UISprite>();
			}
			UpdateContent();
		}

		// An empty sprite name leaves the target as it is: no pressed look, or a sprite set by the game itself.
		protected override void UpdateContent()
		{
			if (target == null)
			{
				return;
			}
			string lSpriteName = (Pressed && !string.IsNullOrEmpty(contentData.pressedSprite)) ? contentData.pressedSprite : contentData.normalSprite;
			if (!string.IsNullOrEmpty(lSpriteName))
			{
				target.spriteName = lSpriteName;
			}
		}
	}
}
