using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.MakeupSalon
{
	/// <summary>
	/// How a spa tool works on its item.
	/// </summary>
	public enum OperateMode
	{
		none,
		add,
		update,
		delete,
	}

	/// <summary>
	/// Which atlas a spa tool's picture is in.
	/// </summary>
	public enum AtlasType
	{
		None,
		Ui,
		Prop,
	}

	/// <summary>
	/// The brush: its mask (the shape of one dab) and its size in canvas pixels.
	/// </summary>
	public class TallenorMakeupBrush
	{
		internal Texture2D mMask;

		public float Size { get; set; }

		public TallenorMakeupBrush(Texture2D pMask)
		{
			mMask = pMask;
			Size = MaskWidth;
		}

		public int MaskWidth
		{
			get { return mMask != null ? mMask.width : 1; }
		}
	}

	/// <summary>
	/// Where on the canvas paint may go: where the mask is opaque.
	/// </summary>
	public class TallenorMakeupMask
	{
		internal Texture2D mMask;

		public TallenorMakeupMask(Texture2D pMask)
		{
			mMask = pMask;
		}
	}

	/// <summary>
	/// What paint is laid: the pattern's colours, spread over the whole canvas or over each dab
	/// of the brush.
	/// </summary>
	public class TallenorMakeupPattern
	{
		public enum FillMode
		{
			CanvasArea,
			BrushArea,
		}

		internal Texture2D mPattern;
		internal FillMode mFillMode;

		public TallenorMakeupPattern(Texture2D pPattern, FillMode pFillMode)
		{
			mPattern = pPattern;
			mFillMode = pFillMode;
		}
	}

	/// <summary>
	/// Paints make-up on a target: each canvas layer is a texture on the target's material
	/// ("_PaintLayer" and its number). A dab at a point of the target (0 to 1 across it) lays
	/// the pattern through the brush where the paint mask lets it, or clears it in erase mode.
	/// </summary>
	public class TallenorMakeupPaintKit
	{
		public const int CanvasSize = 256;

		private GameObject mTarget;
		private Dictionary<int, Texture2D> mLayers = new Dictionary<int, Texture2D>();
		private Texture2D mCurrentLayer;

		public TallenorMakeupBrush CurrentBrush { get; set; }
		public TallenorMakeupMask CurrentPaintMask { get; set; }
		public TallenorMakeupPattern CurrentPattern { get; set; }
		public bool IsEraseMode { get; set; }

		public TallenorMakeupPaintKit(GameObject pTarget)
		{
			mTarget = pTarget;
			SetCurrentCanvasLayer(0);
		}

		public GameObject Target
		{
			get { return mTarget; }
		}

		public void SetCurrentCanvasLayer(int pLayer)
		{
			if(!mLayers.TryGetValue(pLayer, out mCurrentLayer))
			{
				mCurrentLayer = new Texture2D(CanvasSize, CanvasSize) { name = "_PaintLayer" + pLayer };
				mLayers[pLayer] = mCurrentLayer;
				mTarget.GetComponent<Renderer>().material.SetTexture(mCurrentLayer.name, mCurrentLayer);
			}
		}

		public void Paint(Vector2 pUV)
		{
			if(CurrentBrush == null) return;
			int tSize = System.Math.Max(1, (int)CurrentBrush.Size);
			int tLeft = (int)(pUV.x * CanvasSize) - tSize / 2, tBottom = (int)(pUV.y * CanvasSize) - tSize / 2;
			for(int tY = 0; tY < tSize; tY++)
			{
				for(int tX = 0; tX < tSize; tX++)
				{
					int tCanvasX = tLeft + tX, tCanvasY = tBottom + tY;
					if(tCanvasX < 0 || tCanvasY < 0 || tCanvasX >= CanvasSize || tCanvasY >= CanvasSize) continue;
					float tU = (tX + 0.5f) / tSize, tV = (tY + 0.5f) / tSize;
					float tCanvasU = (tCanvasX + 0.5f) / CanvasSize, tCanvasV = (tCanvasY + 0.5f) / CanvasSize;
					float tDab = Alpha(CurrentBrush.mMask, tU, tV);
					if(tDab <= 0f || Alpha(CurrentPaintMask != null ? CurrentPaintMask.mMask : null, tCanvasU, tCanvasV) < 0.5f) continue;
					mCurrentLayer.SetPixel(tCanvasX, tCanvasY, IsEraseMode ? Color.clear : PatternColor(tCanvasU, tCanvasV, tU, tV, tDab));
				}
			}
			mCurrentLayer.Apply();
		}

		/// <summary>
		/// A stroke ends; its dabs stay on the layer.
		/// </summary>
		public void PaintEnd()
		{
			mCurrentLayer.Apply();
		}

		private static float Alpha(Texture2D pTexture, float pU, float pV)
		{
			return pTexture != null ? pTexture.GetPixelBilinear(pU, pV).a : 1f;
		}

		private Color PatternColor(float pCanvasU, float pCanvasV, float pBrushU, float pBrushV, float pDab)
		{
			Color tColor = Color.white;
			if(CurrentPattern != null && CurrentPattern.mPattern != null)
			{
				bool tOverCanvas = CurrentPattern.mFillMode == TallenorMakeupPattern.FillMode.CanvasArea;
				tColor = CurrentPattern.mPattern.GetPixelBilinear(tOverCanvas ? pCanvasU : pBrushU, tOverCanvas ? pCanvasV : pBrushV);
			}
			tColor.a *= pDab;
			return tColor;
		}
	}
}
