using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// Loaded assets shared by several items; what no item uses any more is let go.
	/// </summary>
	public class TallenorAssetBundleRefData
	{
		public void CleanAllUnusedDatas()
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// The icons of a pack of items.
	/// </summary>
	public class TallenorIconPackBundleRefData : TallenorAssetBundleRefData
	{
		public string IconPackInfo;
	}

	/// <summary>
	/// A pack of dress models and the textures its items use; a texture is let go once nothing
	/// uses it.
	/// </summary>
	public class TallenorDressModelPackBundleRefData : TallenorAssetBundleRefData
	{
		private Dictionary<string, int> mTextureUsers = new Dictionary<string, int>();

		public Texture UseTexture(string pName)
		{
			int tUsers;
			mTextureUsers.TryGetValue(pName, out tUsers);
			mTextureUsers[pName] = tUsers + 1;
			return Resources.Load(pName, typeof(Texture2D)) as Texture;
		}

		public void UnuseTexture(string pName)
		{
			int tUsers;
			if(!mTextureUsers.TryGetValue(pName, out tUsers)) return;
			if(tUsers <= 1) mTextureUsers.Remove(pName);
			else mTextureUsers[pName] = tUsers - 1;
		}
	}

	/// <summary>
	/// An item as an icon: its name and its icon in the icon atlas.
	/// </summary>
	public class TallenorDressIconItemInfo
	{
		public string name;
		public string icon;
		public string iconInUiAtlas;
	}

	public class TallenorDressIconCategoryItemData
	{
		public TallenorDressIconItemInfo itemInfo;
		public TallenorIconPackBundleRefData linkedIconPackBundleData;
	}

	/// <summary>
	/// What a style item is: its id in its pack, its category, its model and pack, and the suits
	/// it belongs to.
	/// </summary>
	public class TallenorDressStyleItemInfo
	{
		public string id;
		public string category;
		public string modelItem;
		public string modelPack;
		public string[] inSuits = new string[0];
	}

	public class TallenorDressMaterialPropertyInfo
	{
		public string[] textures;
	}

	public class TallenorDressMaterialInfo
	{
		public TallenorDressMaterialPropertyInfo commonPropertyInfo;
	}

	/// <summary>
	/// The model of a style item and the textures of its materials.
	/// </summary>
	public class TallenorDressModelItemInfo
	{
		public string name;
		public List<TallenorDressMaterialInfo> materialInfos = new List<TallenorDressMaterialInfo>();
	}

	/// <summary>
	/// Whatever shows an item in the panels and can show it selected.
	/// </summary>
	public interface ITallenorUIDressItemWidget
	{
		bool Selected { set; }
	}

	/// <summary>
	/// A style item the character can wear.
	/// </summary>
	public class TallenorDressStyleCategoryItemData : TallenorDressIconCategoryItemData
	{
		public TallenorDressStyleItemInfo StyleItemInfo;
		public TallenorDressModelItemInfo linkedModelItemInfo;
		public TallenorDressModelPackBundleRefData linkedModelPackBundleData;
		public ITallenorUIDressItemWidget linkedUiIconItem;
	}

	public class TallenorDressSkinItemInfo
	{
		public string name;
	}

	/// <summary>
	/// A skin the character can take.
	/// </summary>
	public class TallenorDressSkinCategoryItemData : TallenorDressIconCategoryItemData
	{
		public TallenorDressSkinItemInfo SkinItemInfo;
	}

	/// <summary>
	/// The items of one pack that a UI category shows, by item name.
	/// </summary>
	public class TallenorDressCategoryItemPackData
	{
		public string modelPack;
		public Dictionary<string, TallenorDressIconCategoryItemData> ItemDatas = new Dictionary<string, TallenorDressIconCategoryItemData>();
	}

	/// <summary>
	/// How a category is looked at: where the content moves, its zoom and the character's turn;
	/// and where its garments sit on the character.
	/// </summary>
	public class TallenorDressGlobalCatetoryInfo
	{
		public Vector3 focusPos;
		public float focusScale = 1f;
		public float focusAngle;
		public float height;
	}
}
