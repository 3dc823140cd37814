// Stand-in for the Unity engine's rendering objects (Renderer, Material, Texture, Texture2D,
// ParticleSystem): they hold what the game sets on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	// Art placeholders are blank and of one screen's size.
	public class Texture : Object
	{
		public virtual int width { get { return 1366; } }

		public virtual int height { get { return 768; } }
	}

	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture> ();

		public Vector2 mainTextureOffset { get; set; }

		public Color color { get; set; } = Color.white;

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
	}
}
