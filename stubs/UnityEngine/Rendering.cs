// Stand-in for the Unity engine's rendering objects (Renderer, Material, Texture, Texture2D,
// ParticleSystem): they hold what the game sets on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	// Art placeholders are small blank squares: opaque white.
	public class Texture : Object
	{
		// As in Unity, only the kinds of texture are made.
		protected Texture () { }

		public virtual int width { get { return 64; } }

		public virtual int height { get { return 64; } }
	}

	// A texture whose pixels can be read and written; one made with a size starts clear.
	public class Texture2D : Texture
	{
		readonly int mWidth = 64, mHeight = 64;
		readonly Color[] mPixels;

		public Texture2D () { }

		public Texture2D (int pWidth, int pHeight)
		{
			mWidth = pWidth;
			mHeight = pHeight;
			mPixels = new Color[pWidth * pHeight];
		}

		public override int width { get { return mWidth; } }

		public override int height { get { return mHeight; } }

		public Color GetPixel (int pX, int pY)
		{
			if (mPixels == null)
				return Color.white;
			return mPixels [Mathf.Clamp (pY, 0, mHeight - 1) * mWidth + Mathf.Clamp (pX, 0, mWidth - 1)];
		}

		public void SetPixel (int pX, int pY, Color pColor)
		{
			if (mPixels != null && pX >= 0 && pY >= 0 && pX < mWidth && pY < mHeight)
				mPixels [pY * mWidth + pX] = pColor;
		}

		// The pixel nearest to a point given as 0 to 1 across the texture.
		public Color GetPixelBilinear (float pU, float pV) { return GetPixel ((int)(pU * mWidth), (int)(pV * mHeight)); }

		// Pixels set go to the graphics card here; nothing to do.
		public void Apply () { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture> ();

		public Vector2 mainTextureOffset { get; set; }

		public Color color { get; set; } = Color.white;

		public Texture mainTexture { get; set; }

		public void SetTexture (string pName, Texture pTexture) { mTextures [pName] = pTexture; }

		public Texture GetTexture (string pName)
		{
			return mTextures.TryGetValue (pName, out Texture tTexture) ? tTexture : null;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material mMaterial;

		// Unity gives each renderer its own material the first time it is asked for.
		public Material material {
			get { return mMaterial ?? (mMaterial = new Material { name = name + " (Instance)" }); }
			set { mMaterial = value; }
		}

		public Material[] materials { get { return new [] { material }; } }
	}

	public class Mesh : Object { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
		public Mesh sharedMesh;

		// The mesh as posed now; here it has no vertices to copy.
		public void BakeMesh (Mesh pMesh) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }
	}
}
