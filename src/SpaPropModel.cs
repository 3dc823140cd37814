/*
 * Holds make-up prop settings read from XML, meaning categories of items with each item's brush,
 * mask, atlas, texture and layer settings, and turns an item's settings into brush, mask and
 * pattern objects for a paint kit. SpaPropModelKit walks category elements and then their item
 * elements, filling the models through attribute readers that fall back to defaults when an
 * attribute is absent. InitPaintKitDates must run before InitPaintKit, which pushes the built
 * objects into a paint kit; DestoryPaintKit drops them so the next InitPaintKitDates loads them
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using RenreRia.MakeupSalon;

public class SpaCategoryPropModel
{
	//name              操作类别名字                                      (属性)
	public string category;

	//layer				该类别物品所处的层
	public int layer;

	//tex_layer			该类别物品贴图所处的层，主要用于菜单贴图覆盖关系的处理
	public int texLayer;

	//startMaskPath		开始笔刷的按钮的路径，该按钮特殊处理，他完全继承操作类别下的笔刷信息
	public string startMaskPath;

	//endMaskPath		结束笔刷的按钮的路径，该按钮特殊处理，他完全继承操作类别下的橡皮信息
	public string endMaskPath;

	//item              具体操作物品
	public List<SpaItemPropModel> mItems;
	
	
	public SpaCategoryPropModel()
	{
		mItems = new List<SpaItemPropModel>();
	}

	/// <summary>
	/// The same list as the public mItems field, which the loader fills directly.
	/// </summary>
	public List<SpaItemPropModel> Items
	{
		get { return mItems;}
	}

}


public class SpaItemPropModel
{
	//物品的名字
	public string name;

	//具体物体的路径
	public string propPath;

	//操作方式:
	public OperateMode operateMode;

	//笔刷大小
	public float brushSize;

	//笔刷面具路径
	public string brushMask;
	
	//绘画面具路径
	public string paintMask;
	
	//橡皮
	public bool eraseMode;

	//操作图标贴图原子图UI
	public AtlasType atlasUI;
	
	//操作物品贴图原子图Prop  Item's Atlas
	public AtlasType atlasProp;

	//操作图标贴图路径
	public string textureUI;
	
	//操作物品贴图路径   当该操作为插入的时候，该字段无效，该图片将以这样的方式命名保存：ItemStartIndex
	public string textureProp;

	//指定该操作物品贴图的放置位置
	public Vector3 texturePos;
	
	//菜单资源的相对位置
	public Vector3 resPointPos;

	//定制化载入对应的Voice，不必通过Audio.xml 载入声音
	public string voice;

	//对应的笔类
	public TallenorMakeupPaintKit PaintKit;
	
	//对应的实物
	public GameObject mInstance;

	//操作物品所在层（该物品毕竟3D物体，需要有层关系的区分）
	public int layer;

	//贴图层
	public int texLayer;

	//填充模式，如果为BrushArea只有点在笔刷的范围内才能绘制
	public TallenorMakeupPattern.FillMode mFillMode;

	/// <summary>
	/// Back-reference to the owning category, set by the loader.
	/// </summary>
	public SpaCategoryPropModel mSpaCategoryPropModel;

	/// <summary>
	/// Read from the eraseLayer attribute; 0 when the attribute is absent.
	/// </summary>
	public int eraseLayer;

	public SpaItemPropModel()
	{
		mInstance = null;
		mSpaCategoryPropModel = null;
		PaintKit = null;
		hasInitPaintKitData = false;
	}

	public GameObject Instance
	{
		get{ return mInstance;}
		set{ mInstance = value;}
	}

	//笔类的设置，主要有笔刷、颜料等
	public TallenorMakeupBrush mTallenorMakeupBrush;
	public TallenorMakeupMask mTallenorMakeupMask;
	public TallenorMakeupPattern mTallenorMakeupPattern;

	/// <summary>
	/// Guards InitPaintKitDates so the textures are loaded once until DestoryPaintKit clears it.
	/// </summary>
	private bool hasInitPaintKitData;

	/// <summary>
	/// Paint resources are built once per item (again after DestoryPaintKit) and only when a paint
	/// mask path is set; a missing attribute loads as an empty string, which passes this check.
	/// </summary>
	public void InitPaintKitDates()
	{
		if(paintMask == null)
		{
			return ;
		}

		if(hasInitPaintKitData)
		{
			return ;
		}

		// One mask texture feeds both the paint mask and the pattern.
		Texture2D maskTex = Resources.Load(paintMask) as Texture2D;

		// The brush texture comes from one fixed resource path for every item.
		mTallenorMakeupBrush = new TallenorMakeupBrush(Resources.Load("brush/brush") as Texture2D);
		mTallenorMakeupMask = new TallenorMakeupMask(maskTex);
		mTallenorMakeupPattern = new TallenorMakeupPattern(maskTex, mFillMode);

		hasInitPaintKitData = true;
	}

	//重新改变了笔类数据之后需要通过这样一个方法，将数据更新到
	public void InitPaintKit(TallenorMakeupPaintKit pPaintKit)
	{
		if (pPaintKit != null)
		{
			// InitPaintKitDates must already have run; otherwise the brush is null and setting its
			// size below throws.
			pPaintKit.SetCurrentCanvasLayer(layer);
			pPaintKit.CurrentBrush = mTallenorMakeupBrush;
			// The brush is assigned before its size is set; example: mask width 64 and brushSize
			// 0.5 give size 32.
			pPaintKit.CurrentBrush.Size = mTallenorMakeupBrush.MaskWidth * brushSize;
			pPaintKit.CurrentPaintMask = mTallenorMakeupMask;
			pPaintKit.CurrentPattern = mTallenorMakeupPattern;
			pPaintKit.IsEraseMode = eraseMode;
			// Remembering the kit lets DestoryPaintKit know that resources were handed out.
			PaintKit = pPaintKit;
		}
		
	}
	
	public void DestoryPaintKit()
	{
		// Nothing is released unless InitPaintKit attached a non-null kit.
		if(PaintKit != null)
		{
		    PaintKit = null;
		    hasInitPaintKitData = false;
	
		    mTallenorMakeupBrush = null;
		    mTallenorMakeupMask = null;
		    mTallenorMakeupPattern = null;

		    // References are cleared first, so the unload can free the textures they held.
		    Resources.UnloadUnusedAssets();
		    GC.Collect();
		}
	}
}


public static class SpaPropModelKit
{
	public static string StringNodeValue(XmlNode pNode, string pAttribute)
	{
		// A missing attribute gives an empty string, not null.
		return pNode.Attributes[pAttribute] != null ? pNode.Attributes[pAttribute].Value : string.Empty;
	}
	
	public static int IntNodeValue(XmlNode pNode, string pAttribute)
	{
		// A missing attribute gives 0; non-numeric text makes Convert.ToInt32 throw a
		// FormatException.
		return pNode.Attributes[pAttribute] != null ? Convert.ToInt32(pNode.Attributes[pAttribute].Value) : 0;
	}
	
	public static float FloatNodeValue(XmlNode pNode, string pAttribute)
	{
		// Invariant culture makes "0.5" parse the same on any device locale; a missing attribute
		// gives 0.
		return pNode.Attributes[pAttribute] != null ? Convert.ToSingle(pNode.Attributes[pAttribute].Value, CultureInfo.InvariantCulture) : 0;
	}

	public static bool BoolNodeValue(XmlNode pNode, string pAttribute)
	{
		if(pNode.Attributes[pAttribute] == null)
		{
			return false;
		}
		else
		{
			// Only the exact lowercase "true" yields true; "True" or "1" yield false.
			if(pNode.Attributes[pAttribute].Value == "true")
			{
				return true;
			}

			return false;
		}
	}

	public static OperateMode OperateModeNodeValue(XmlNode pNode, string pAttribute)
	{
		if (pNode.Attributes[pAttribute] == null) 
		{
			return OperateMode.none;	
		}
		else 
		{
			// Case-sensitive match; any other value yields none.
			if (pNode.Attributes[pAttribute].Value == "add")
			{
				return OperateMode.add;
			}
			else if (pNode.Attributes[pAttribute].Value == "update")
			{
				return OperateMode.update;
			}
			else if (pNode.Attributes[pAttribute].Value == "delete")
			{
				return OperateMode.delete;
			}

			return OperateMode.none;
		}
	}
	
	public static AtlasType AtlasTypeNodeValue(XmlNode pNode, string pAttribute)
	{
		if (pNode.Attributes[pAttribute] == null) 
		{
			return AtlasType.None;	
		}
		else 
		{
			// Case-sensitive match on "UI" and "Prop"; anything else yields None.
			if (pNode.Attributes[pAttribute].Value == "UI")
			{
				return AtlasType.Ui;
			}
			else if (pNode.Attributes[pAttribute].Value == "Prop")
			{
				return AtlasType.Prop;
			}

			return AtlasType.None;
		}
	}

	//x y z 三个坐标都是按照比例来的
	public static Vector3 Vector3NodeValue(XmlNode pNode, string pAttribute)
	{
		Vector3 position = Vector3.zero;

		if (pNode.Attributes[pAttribute] == null) 
		{
			return position;	
		}

		string value = pNode.Attributes[pAttribute].Value;
		
		if (value != null) 
		{
			
			// Empty parts are dropped, so "1,,2,3" still reads as (1, 2, 3); a value with fewer
			// than three parts throws IndexOutOfRangeException.
			string[] valueArray = value.Split (new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
			
			position.x = float.Parse (valueArray [0], CultureInfo.InvariantCulture);
			
			position.y = float.Parse (valueArray [1], CultureInfo.InvariantCulture);
			
			position.z = float.Parse (valueArray [2], CultureInfo.InvariantCulture);
			
			return position;
		}
		
		return position;
	}

	//当有多个图片组合的时候这个样填充
	public static TallenorMakeupPattern.FillMode FillModeNodeValue(XmlNode pNode, string pAttribute)
	{
		if (pNode.Attributes[pAttribute] == null) 
		{
			return TallenorMakeupPattern.FillMode.CanvasArea;	
		}
		else 
		{
			// Matched without regard to case; unknown or missing values fall back to CanvasArea.
			switch((pNode.Attributes[pAttribute]).Value.ToLower())
			{
			case "canvasarea" : return TallenorMakeupPattern.FillMode.CanvasArea;
			case "brusharea" : return TallenorMakeupPattern.FillMode.BrushArea;
			default: return TallenorMakeupPattern.FillMode.CanvasArea;
			}
		}
	}

	public static void LoadSpaItemPropInfoDataFromXmlFile(SpaCategoryPropModel pCategoryModel, XmlNode pNode)
	{
		// Only direct item children of the category element are read, in document order.
		XmlNodeList nodeList = pNode.SelectNodes("item");
		foreach(XmlNode item in nodeList)
		{
			SpaItemPropModel itemModel = new SpaItemPropModel();
			itemModel.name = StringNodeValue(item, "name");
			itemModel.propPath = StringNodeValue(item, "path");
			itemModel.operateMode = OperateModeNodeValue(item, "operateMode");
			itemModel.brushSize = FloatNodeValue(item, "brushSize");
			itemModel.brushMask = StringNodeValue(item, "brushMaskPath");
			// The attribute name differs from the field name; when it is absent, paintMask becomes
			// an empty string.
			itemModel.paintMask = StringNodeValue(item, "panitMaskPath");
			itemModel.eraseMode = BoolNodeValue(item, "IsEraseMode");
			itemModel.eraseLayer = IntNodeValue(item, "eraseLayer");
			itemModel.atlasUI = AtlasTypeNodeValue(item, "atlasUI");
			itemModel.atlasProp = AtlasTypeNodeValue(item, "atlasProp");
			itemModel.textureUI = StringNodeValue(item, "UITexture");
			itemModel.textureProp = StringNodeValue(item, "PropTexture");
			itemModel.texturePos = Vector3NodeValue(item, "texturePos");
			itemModel.resPointPos = Vector3NodeValue(item, "ResPointPos");
			itemModel.voice = StringNodeValue(item, "voice");
			itemModel.layer = IntNodeValue(item, "layer");
			itemModel.texLayer = IntNodeValue(item, "tex_layer");
			itemModel.mFillMode = FillModeNodeValue(item, "fillMode");
			itemModel.mSpaCategoryPropModel = pCategoryModel;
			pCategoryModel.mItems.Add(itemModel);
		}
	}
	
	public static void LoadSpaCategoryPropInfoDataFromXmlFile(List<SpaCategoryPropModel> pCategoryModels, XmlNode pNode)
	{
		// Each category's items are loaded before the category is appended, so the list keeps
		// document order.
		XmlNodeList nodeList = pNode.SelectNodes ("category");

		foreach (XmlNode item in nodeList) 
		{
			SpaCategoryPropModel categoryModel = new SpaCategoryPropModel ();
			categoryModel.category = StringNodeValue (item, "name");
			categoryModel.layer = IntNodeValue (item, "layer");
			categoryModel.texLayer = IntNodeValue (item, "tex_layer");
			categoryModel.startMaskPath = StringNodeValue (item, "startMaskPath");
			categoryModel.endMaskPath = StringNodeValue (item, "endMaskPath");

			LoadSpaItemPropInfoDataFromXmlFile (categoryModel, item);

			pCategoryModels.Add (categoryModel);
		}
	}
}
