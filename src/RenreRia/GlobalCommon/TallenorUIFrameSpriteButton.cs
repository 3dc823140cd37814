using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A button of an icon in a frame: the icon sprite (target) and the frame sprite
	/// (frameTarget), which shows its selected frame while the button is pressed.
	/// </summary>
	public class TallenorUIFrameSpriteButton : TallenorUIWidget<TallenorUIFrameSpriteButtonData>
	{
		public UISprite target;
		public UISprite frameTarget;
		public bool pixelSnap;

		protected override void UpdateContent()
		{
			if(frameTarget == null || contentData == null) return;
			frameTarget.spriteName = Pressed ? contentData.frameSelectedSprite : contentData.frameNormalSprite;
		}
	}
}
