/*
 * Loads the make-up prop categories and items once, when constructed, from a Resources XML asset,
 * and answers queries about those categories.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SpaPropManager
{
	private static string ConfigFilePath = "SpaPropConfigs";
	private List<SpaCategoryPropModel> mSpaCategoryPropModels;

	public SpaPropManager ()
	{
		mSpaCategoryPropModels = new List<SpaCategoryPropModel>();
		LoadSpaRootPropInfoDataFromXmlFile(ConfigFilePath);
	}

	//传入xml文件的地址，XML文件的地址都是从资源文件那边获取
	private void LoadSpaRootPropInfoDataFromXmlFile (string pPath)
	{
		// The asset is read by resource name without an extension.
		TextAsset configAsset = (TextAsset)Resources.Load (pPath);
		XmlDocument doc = new XmlDocument ();
		doc.LoadXml (configAsset.ToString ());
		
		if (doc == null) 
		{
			Debug.LogError("doc is null.");
			return;
		}
		
		XmlElement root = doc.DocumentElement;
		
		// The absolute path expects the document element itself to be named categorys.
		XmlNode node = root.SelectSingleNode ("/categorys");
		
		SpaPropModelKit.LoadSpaCategoryPropInfoDataFromXmlFile (mSpaCategoryPropModels, node);
	}

	//返回所有的物品品类:例如眼影 
	public List<SpaCategoryPropModel> SpaCategoryPropModels()
	{
		return mSpaCategoryPropModels;
	}

	//返回某一品类下物品的数目:例如 眼影下的物品数量 
	public int CategoryItemNum(string pCategoty)
	{
		// The first category with an exact, case-sensitive name match wins; an unknown category
		// gives 0.
		foreach (SpaCategoryPropModel item in mSpaCategoryPropModels) {
			if(item.category == pCategoty)
			{
				return item.mItems.Count;
			}
		}

		return 0;
	}
}
