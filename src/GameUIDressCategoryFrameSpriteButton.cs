using UnityEngine;
using ZenmeNia;
using RenreRia;
using SamDoll;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

[AddComponentMenu( "Game/UI/Dress Item - (Button) Category" )]
public class GameUIDressCategoryFrameSpriteButton : TallenorUIFrameSpriteButton ,ITallenorUIDressCategoryWidget
{
	TallenorUIDressCategoryData mUICategoryData;
	
	/// <summary>
	/// Reads the content sprite's atlas and falls back to the frame's; setting gives both sprites
	/// the same atlas and skips a sprite that already uses it.
	/// </summary>
	public UIAtlas ItemUiAtlas {
		get { 
			return (target.atlas != null) ? target.atlas : frameTarget.atlas; 
		} 
		set {
			
			if( target.atlas != value )
			{
				target.atlas = value;
			} 

			if( frameTarget.atlas != value )
			{
				frameTarget.atlas = value;
			} 

		}
	}

	public TallenorUIDressCategoryData ItemData { 
		get { 
			return mUICategoryData;
		} 
		
		// Assumes UIItemData holds a TallenorUIFrameSpriteButtonData; any other type makes the cast
		// throw.
		set {
			mUICategoryData = value;

			// Copies all three sprite names, but only the content sprite and the normal frame
			// sprite are applied here.
			TallenorUIFrameSpriteButtonData tData = (TallenorUIFrameSpriteButtonData)mUICategoryData.UIItemData;
			
			contentData.sprite = tData.sprite;
			contentData.frameNormalSprite = tData.frameNormalSprite;
			contentData.frameSelectedSprite = tData.frameSelectedSprite;
			
			target.spriteName = contentData.sprite;
			frameTarget.spriteName = contentData.frameNormalSprite;
			
			// With pixelSnap on, both sprites are resized to their new sprites' native pixel size
			// after the names change.
			if( pixelSnap )
			{
				target.MakePixelPerfect();
				frameTarget.MakePixelPerfect();
			}
		} 
	}

	/// <summary>
	/// Selection is the button's pressed state, for both reading and writing.
	/// </summary>
	public bool Selected {
		get { return Pressed; }
		set { Pressed = value; }
	}

}
