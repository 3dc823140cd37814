// Stand-in for the Unity engine's resources (UnityEngine.Resources, TextAsset): prefabs the host
// registered, text assets read from the game's Resources folder, and art (textures, audio
// clips, materials) as blank placeholders named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }

		public override string ToString () { return text; }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		static readonly string[] sTextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };
		static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object> ();

		// Untyped, a path that is neither a prefab nor a text file is taken for a texture.
		public static Object Load (string pPath) { return Load (pPath, typeof(Object)); }

		public static Object Load (string pPath, Type pType)
		{
			GameObject tPrefab = UnityHost.LoadPrefab (pPath);
			if (tPrefab != null)
				return pType.IsInstanceOfType (tPrefab) ? tPrefab : null;
			string tKey = pType.Name + ":" + pPath;
			if (sLoaded.TryGetValue (tKey, out Object tLoaded))
				return tLoaded;
			foreach (string tExtension in sTextExtensions) {
				string tFile = Path.Combine (UnityHost.ResourcesFolder, pPath + tExtension);
				if (File.Exists (tFile) && pType.IsAssignableFrom (typeof(TextAsset)))
					return sLoaded [tKey] = new TextAsset { name = Path.GetFileName (pPath), text = File.ReadAllText (tFile) };
			}
			if (pType == typeof(Object) || pType == typeof(Texture))
				pType = typeof(Texture2D);
			if (pType == typeof(GameObject) || pType == typeof(TextAsset) || !typeof(Object).IsAssignableFrom (pType))
				return null;
			var tArt = (Object)Activator.CreateInstance (pType);
			tArt.name = Path.GetFileName (pPath);
			return sLoaded [tKey] = tArt;
		}

		public static void UnloadAsset (Object pAsset)
		{
			foreach (var tPair in new List<KeyValuePair<string, Object>> (sLoaded))
				if (tPair.Value == (object)pAsset)
					sLoaded.Remove (tPair.Key);
		}

		// Unused assets are simply forgotten; the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation (); }

		internal static void Forget () { sLoaded.Clear (); }
	}
}
