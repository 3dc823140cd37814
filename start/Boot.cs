// The host's part of the game: the boot scene Unity would load, and the prefabs the game loads
// by name, each with the components, children and inspector values its code looks up. No art
// and no layout beyond that.
using System;
using RenreRia.GlobalCommon;
using UnityEngine;
using ZenmeNia;

public static class Boot
{
	// Builds the boot scene and registers the prefabs; the game starts on the next frame.
	public static void Start ()
	{
		RegisterPrefabs ();
		GameObject[] tRoots = {
			ScreenRoot (), Tagged ("UI Root (2D)", "UI_Root", null, typeof(Camera)), SceneRoot (),
			Tagged ("Main Camera", "MainCamera", null, typeof(Camera), typeof(AntialiasingAsPostEffect)), Controller (),
		};
		foreach (GameObject tRoot in tRoots)
			tRoot.SetActive (true);
	}

	// An object with a tag (or none), under pParent (or a root, built inactive), with components.
	public static GameObject Tagged (string pName, string pTag, GameObject pParent, params Type[] pComponents)
	{
		var tGo = new GameObject (pName);
		if (pParent == null)
			tGo.SetActive (false);
		else
			tGo.transform.parent = pParent.transform;
		if (pTag != null)
			tGo.tag = pTag;
		foreach (Type tType in pComponents)
			tGo.AddComponent (tType);
		return tGo;
	}

	public static GameObject Child (GameObject pParent, string pName, params Type[] pComponents)
	{
		return Tagged (pName, null, pParent, pComponents);
	}

	// A touchable sprite with the given sprite name.
	public static GameObject Sprite (GameObject pParent, string pName, string pSpriteName)
	{
		GameObject tGo = Child (pParent, pName, typeof(UISprite), typeof(BoxCollider));
		tGo.GetComponent<UISprite> ().spriteName = pSpriteName;
		return tGo;
	}

	// A button known by its id, named after it.
	public static GameUISpriteIDButton Button (GameObject pParent, GameButtonId pId)
	{
		string tSprite = pId.ToString ().ToLowerInvariant ();
		GameUISpriteIDButton tButton = Sprite (pParent, pId.ToString (), tSprite).AddComponent<GameUISpriteIDButton> ();
		tButton.buttonId = pId;
		tButton.contentData = new TallenorUISpriteButtonData (tSprite, tSprite + "_pressed");
		return tButton;
	}

	public static UILabel Label (GameObject pParent, string pName)
	{
		return Child (pParent, pName, typeof(UILabel)).GetComponent<UILabel> ();
	}

	public static AnimationClip Clip (Animation pAnimation, string pName, float pLength)
	{
		var tClip = new AnimationClip { length = pLength };
		pAnimation.AddClip (tClip, pName);
		return tClip;
	}

	static GameObject ScreenRoot ()
	{
		GameObject tRoot = Tagged ("UI Root (2D) - Screen", "Screen_Root", null);
		GameObject tMask = Child (tRoot, "Screen Mask", typeof(UITexture), typeof(BoxCollider), typeof(TallenorUIScreenMask));
		tMask.GetComponent<UITexture> ().color = Color.clear;
		GameObject tGestures = Tagged ("Gesture Icons", "UIPanel_GestureIcon", tRoot, typeof(GameGesturePanel));
		foreach (TallenorGestureType tType in new[] { TallenorGestureType.Tap, TallenorGestureType.Drag, TallenorGestureType.Pinch })
			Sprite (tGestures, tType.ToString (), "gesture_" + tType.ToString ().ToLowerInvariant ()).SetActive (false);
		GameObject tShelf = Tagged ("App Shelf", "MoreApps_AppShelf", tRoot);
		tShelf.transform.localPosition = new Vector3 (-62f, -100f, 0f);
		Child (tShelf, "Texture_MoreApp", typeof(UITexture), typeof(BoxCollider));
		return tRoot;
	}

	static GameObject SceneRoot ()
	{
		GameObject tRoot = Tagged ("Scene", "Scene_Root", null);
		Tagged ("Background", "Scene_Background_Root", tRoot);
		GameObject tContent = Tagged ("Content", "Scene_Content_Root", tRoot);
		GameObject tCharacterRoot = Tagged ("Character", "Scene_Character_Root", tContent);
		GameObject tPlayer = Tagged ("Player", "Player", tCharacterRoot, typeof(Animation), typeof(AudioSource));
		Child (Child (tPlayer, "doll"), "doll Pelvis");
		Tagged ("Suit Effect", "Scene_Character_ParticleEffect", tCharacterRoot, typeof(ParticleSystem));
		return tRoot;
	}

	static GameObject Controller ()
	{
		GameObject tController = Tagged ("Game Controller", "GameController", null,
			typeof(AudioSource), typeof(FingerGestures), typeof(GameStoreController), typeof(GameMainController));
		return tController;
	}

	static void RegisterPrefabs ()
	{
		UnityHost.RegisterPrefab ("UI Root (2D) - Transition", pRoot => {
			Animation tAnimation = pRoot.AddComponent<Animation> ();
			Clip (tAnimation, "in", 1f);
			Clip (tAnimation, "idle", 1f);
			Clip (tAnimation, "out", 1f);
			Label (pRoot, "Label - Percent");
		});
		UnityHost.RegisterPrefab ("scene_manager_main", pRoot => {
			pRoot.AddComponent<GameMainSceneManager> ();
			Button (Child (pRoot, "UI Root (2D)"), GameButtonId.Common_Next);
		});
		UnityHost.RegisterPrefab ("scene_manager_spa", pRoot => pRoot.AddComponent<GameSceneManagerBase> ());
		UnityHost.RegisterPrefab ("scene_manager_photo", pRoot => pRoot.AddComponent<GameSceneManagerBase> ());
	}
}
