using System;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A touchable widget holding its content data; NGUI's OnClick and OnPress messages reach
	/// whoever listens.
	/// </summary>
	public class TallenorUIWidget<T> : MonoBehaviour
	{
		public T contentData;
		public Action<TallenorUIWidget<T>> onWidgetClicked;
		public Action<TallenorUIWidget<T>, bool> onWidgetPressed;

		private bool mPressed;

		public bool Pressed
		{
			get { return mPressed; }
			set
			{
				mPressed = value;
				UpdateContent();
			}
		}

		/// <summary>
		/// Shows the content data in the widget's current state.
		/// </summary>
		protected virtual void UpdateContent() { }

		void OnClick()
		{
			if(onWidgetClicked != null) onWidgetClicked(this);
		}

		void OnPress(bool pIsDown)
		{
			if(onWidgetPressed != null) onWidgetPressed(this, pIsDown);
		}
	}

	/// <summary>
	/// A button drawn by the sprite on its object: the normal sprite, or the pressed one while
	/// pressed.
	/// </summary>
	public class TallenorUISpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
	{
		protected override void UpdateContent()
		{
			UISprite tTarget = GetComponent<UISprite>();
			if(tTarget == null || contentData == null) return;
			tTarget.spriteName = Pressed && !string.IsNullOrEmpty(contentData.pressedSprite) ? contentData.pressedSprite : contentData.normalSprite;
		}
	}
}
