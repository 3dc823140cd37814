// The host's part of the game: the boot scene Unity would load, and the prefabs the game loads
// by name, each with the components, children and inspector values its code looks up. No art
// and no layout beyond that.
using System;
using RenreRia.GlobalCommon;
using UnityEngine;
using ZenmeNia;

public static partial class Boot
{
	// Builds the boot scene and registers the prefabs; the game starts on the next frame.
	public static void Start ()
	{
		// Every prefab is registered before any root is activated, so code that loads a prefab by
		// name once the roots wake finds it registered.
		RegisterPrefabs ();
		// Each root comes from Tagged with no parent, so it is built inactive; index 1 is the UI
		// root carrying the Camera that the character's WindowAutoYaw is given below.
		GameObject[] tRoots = {
			ScreenRoot (), Tagged ("UI Root (2D)", "UI_Root", null, typeof(Camera)), SceneRoot (),
			MainCamera (), Controller (),
		};
		// Roots wake in array order, only after all five exist, with the controller last.
		foreach (GameObject tRoot in tRoots)
			tRoot.SetActive (true);
		// The character turns with the view of the UI camera, in another root.
		GameObject.FindWithTag ("Scene_Character_Root").GetComponent<WindowAutoYaw> ().uiCamera = tRoots [1].GetComponent<Camera> ();
	}

	// The active object of that name; "parent/name" picks the one under that parent. A name
	// that no object has may be a sprite's: then the touchable object showing it.
	public static GameObject Find (string pPath)
	{
		// A match by name or path wins over any sprite match.
		GameObject tFound = FindByPath (pPath);
		if (tFound != null)
			return tFound;
		// Example: Find("map_role") finds no object of that name, then meets the sprite map_role
		// that Button gave to object Map_Role; climbing from that sprite, the first transform with
		// a BoxCollider is the sprite's own object, which is returned.
		foreach (GameObject tRoot in UnityHost.Roots)
			foreach (UISprite tSprite in tRoot.GetComponentsInChildren<UISprite> ())
				if (tSprite.spriteName == pPath)
					for (Transform tTrans = tSprite.transform; tTrans != null; tTrans = tTrans.parent)
						if (tTrans.GetComponent<BoxCollider> () != null)
							return tTrans.gameObject;
		// Null when no path matches and no sprite of that name has a collider on itself or an
		// ancestor.
		return null;
	}

	static GameObject FindByPath (string pPath)
	{
		// "Map/Map_Prince" splits into two names, which are matched below from the last one
		// upward.
		string[] tNames = (pPath ?? "").Split ('/');
		foreach (GameObject tRoot in UnityHost.Roots)
			foreach (Transform tTrans in tRoot.GetComponentsInChildren<Transform> ()) {
				Transform tAt = tTrans;
				// Walks up from each transform, comparing names from the end of the path; for
				// "Map/Map_Prince", i starts at 1, the transform named Map_Prince brings it to 0
				// and a parent named Map brings it to -1.
				int i = tNames.Length - 1;
				while (i >= 0 && tAt != null && tAt.name == tNames [i]) {
					tAt = tAt.parent;
					i--;
				}
				// i below zero means every name matched. Nothing above the first name is checked,
				// so a single name matches an object at any depth, and the first one in search
				// order is returned.
				if (i < 0)
					return tTrans.gameObject;
			}
		return null;
	}

	// An object with a tag (or none), under pParent (or a root, built inactive), with components.
	public static GameObject Tagged (string pName, string pTag, GameObject pParent, params Type[] pComponents)
	{
		var tGo = new GameObject (pName);
		// A root is deactivated at once, before its components are added, so none of them wakes
		// until Start activates it.
		if (pParent == null)
			tGo.SetActive (false);
		else
			tGo.transform.SetParent (pParent.transform, false);
		if (pTag != null)
			tGo.tag = pTag;
		foreach (Type tType in pComponents)
			tGo.AddComponent (tType);
		return tGo;
	}

	public static GameObject Child (GameObject pParent, string pName, params Type[] pComponents)
	{
		// Child always has a parent, so it is never deactivated here and carries no tag.
		return Tagged (pName, null, pParent, pComponents);
	}

	// A touchable sprite with the given sprite name.
	public static GameObject Sprite (GameObject pParent, string pName, string pSpriteName)
	{
		// The BoxCollider makes it touchable, and it is what Find's sprite fallback climbs to.
		GameObject tGo = Child (pParent, pName, typeof(UISprite), typeof(BoxCollider));
		tGo.GetComponent<UISprite> ().spriteName = pSpriteName;
		return tGo;
	}

	// A button known by its id, named after it.
	public static GameUISpriteIDButton Button (GameObject pParent, GameButtonId pId)
	{
		// Example: GameButtonId.Map_Role gives an object named Map_Role showing sprite map_role,
		// with map_role_pressed as its pressed sprite.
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
		// The clip holds no curves; only its length and the name it is added under are set.
		var tClip = new AnimationClip { length = pLength };
		pAnimation.AddClip (tClip, pName);
		return tClip;
	}

	static GameObject ScreenRoot ()
	{
		GameObject tRoot = Tagged ("UI Root (2D) - Screen", "Screen_Root", null);
		GameObject tMask = Child (tRoot, "Screen Mask", typeof(UITexture), typeof(BoxCollider), typeof(TallenorUIScreenMask));
		// Color.clear hides the mask while its BoxCollider stays on it.
		tMask.GetComponent<UITexture> ().color = Color.clear;
		GameObject tGestures = Tagged ("Gesture Icons", "UIPanel_GestureIcon", tRoot, typeof(GameGesturePanel));
		// One hidden icon per gesture type, named after the type and showing gesture_ plus the
		// lower-case name, e.g. Tap showing gesture_tap.
		foreach (TallenorGestureType tType in new[] { TallenorGestureType.Tap, TallenorGestureType.Drag, TallenorGestureType.Pinch })
			Sprite (tGestures, tType.ToString (), "gesture_" + tType.ToString ().ToLowerInvariant ()).SetActive (false);
		GameObject tShelf = Tagged ("App Shelf", "MoreApps_AppShelf", tRoot);
		// The app shelf is offset 62 left of and 100 below the screen root.
		tShelf.transform.localPosition = new Vector3 (-62f, -100f, 0f);
		Child (tShelf, "Texture_MoreApp", typeof(UITexture), typeof(BoxCollider));
		return tRoot;
	}

	static GameObject SceneRoot ()
	{
		// The scene tree puts Background and Content under Scene, and Character under Content, so
		// the character moves with the content root.
		GameObject tRoot = Tagged ("Scene", "Scene_Root", null);
		Tagged ("Background", "Scene_Background_Root", tRoot);
		GameObject tContent = Tagged ("Content", "Scene_Content_Root", tRoot);
		GameObject tCharacterRoot = Tagged ("Character", "Scene_Character_Root", tContent);
		// The player carries the Animation, the AudioSource, the idle player and the face
		// controller, with a doll child holding the named bones.
		GameObject tPlayer = Tagged ("Player", "Player", tCharacterRoot, typeof(Animation), typeof(AudioSource),
			typeof(RenreRia.DressOrganization.TallenorRoleIdleAnimationPlayer), typeof(GameFaceController));
		DancerClips (tPlayer.GetComponent<Animation> ());
		GameObject tDoll = Child (tPlayer, "doll");
		foreach (string tBone in new[] { "doll Pelvis", "doll L Finger4", "doll R Finger4" })
			Child (tDoll, tBone);

		// The suit effect is a ParticleSystem beside the player under the character root, not
		// under the player.
		Tagged ("Suit Effect", "Scene_Character_ParticleEffect", tCharacterRoot, typeof(ParticleSystem));
		// The collider and WindowAutoYaw sit on the character root itself; Start fills in
		// WindowAutoYaw's uiCamera once every root is active.
		tCharacterRoot.AddComponent<CapsuleCollider> ();
		tCharacterRoot.AddComponent<WindowAutoYaw> ();
		Child (tCharacterRoot, "Shadow", typeof(TallenorSceneObjectShadow));
		return tRoot;
	}

	// The clips of the character's model.
	static readonly string[] CharacterClips = {
		"breathe", "face_breathe", "dance", "entrance01", "entrance02", "entrance03", "entrance01circle", "entrance02circle", "entrance03circle",
		"face_headdown", "face_headdown0", "face_headup", "face_headup0", "face_closeeyes", "face_openeyes", "face_look", "face_shakehead", "face_sing",
		"spa_pain", "spa_perfume", "spa_look", "spa_zhengmian0", "spa_zhengmian", "facenod", "facelookhappy", "facehi",
		"shangzhuangshow", "xiazhuangshow", "turn", "hi", "shakehead", "pose1", "pose2", "pose3", "pose4", "pose5", "angery", "qingzhu",
	};

	// It looks at the character from in front, the screen 1 high around its middle.
	static GameObject MainCamera ()
	{
		GameObject tCamera = Tagged ("Main Camera", "MainCamera", null, typeof(Camera), typeof(AntialiasingAsPostEffect));
		// The view's centre is at height 0.4, ten units back along z.
		tCamera.transform.position = new Vector3 (0f, 0.4f, -10f);
		tCamera.GetComponent<Camera> ().orthographicSize = 0.5f;
		return tCamera;
	}

	static GameObject Controller ()
	{
		// One object carries the audio source, the gesture component, the store controller and the
		// main controller; as the last root in Start, it is activated after the screen, UI, scene
		// and camera roots.
		GameObject tController = Tagged ("Game Controller", "GameController", null,
			typeof(AudioSource), typeof(FingerGestures), typeof(GameStoreController), typeof(GameMainController));
		return tController;
	}

	static void MapScene (GameObject pRoot)
	{
		GameMapSceneManager tMap = pRoot.AddComponent<GameMapSceneManager> ();
		// This builder runs only when the map prefab is built, by which time RegisterPrefabs has
		// registered PopupTutorial, even though that registration comes later in its list.
		tMap.PopupTutorial = Resources.Load ("PopupTutorial") as GameObject;
		GameObject tUi = Child (pRoot, "UI Root (2D)");
		GameObject tArea = Child (tUi, "Map", typeof(TallenorUITransitionPlayer));
		Child (tArea, "BackGround", typeof(UITexture));
		GameButtonId[] tIds = { GameButtonId.Map_Role, GameButtonId.Map_SPA, GameButtonId.Map_Makeup, GameButtonId.Map_Dressup,
			GameButtonId.Map_Prince, GameButtonId.Map_Store, GameButtonId.Map_Photo };
		for (int i = 0; i < tIds.Length; i++)
			Button (tArea, tIds [i]).transform.localPosition = new Vector3 (-450f + 150f * i, (i % 2) * 150f - 75f, 0f);
		// Found by the name Button gave the button after its id.
		GameObject tPrince = tArea.transform.FindChild ("Map_Prince").gameObject;
		Sprite (tPrince, "Sprite - Invitation Card", "invitation_card");
		Label (tPrince, "Label - Remain Time");
		Button (tUi, GameButtonId.Main_ForParents);
		Button (tUi, GameButtonId.Main_TermsOfUse);
		// The Role_Plastic button on the map gets its own copy of the face preset popup.
		GameObject tFaceButton = Button (tUi, GameButtonId.Role_Plastic).gameObject;
		GameUISelectFaceButton tSelectFace = tFaceButton.AddComponent<GameUISelectFaceButton> ();
		tSelectFace.selectFacePopup = FacePopup (tUi);
		Tagged ("SelectFace", "SelectFace", tUi).transform.localPosition = new Vector3 (-500f, 250f, 0f);
		GameInvitationController tInvitation = pRoot.AddComponent<GameInvitationController> ();
		// The invitation popup is a plain texture with a touchable accept sprite on it.
		tInvitation.invitationPopup = Child (tUi, "Popup - Invitation", typeof(UITexture));
		Sprite (tInvitation.invitationPopup, "Button - Accept", "invitation_accept");
	}

	static void RoleScene (GameObject pRoot)
	{
		// The role scene names its background resource rather than building one here.
		pRoot.AddComponent<GameRoleSceneManager> ().backgroundResourceName = "princess_role_background";
		GameObject tUi = Child (pRoot, "UI Root (2D)");
		Button (tUi, GameButtonId.Common_Next);
		Button (tUi, GameButtonId.Role_Reset);
		Button (tUi, GameButtonId.Role_Plastic).gameObject.AddComponent<GameUISelectFaceButton> ().selectFacePopup = FacePopup (tUi);
		// The sliders stand in the right-hand strip of the screen, one under the other.
		GameObject tPanel = Tagged ("UIPanel_Slider", "UIPanel_Slider", tUi);
		tPanel.transform.localPosition = new Vector3 (380f, 300f, 0f);
		string[] tNames = { "Hair Colour", "Skin Colour", "Face", "Eye Height", "Eye Width", "Nose Height", "Nose Width", "Nose Bridge", "Mouth", "Mouth Width", "Chin" };
		for (int i = 0; i < tNames.Length; i++) {
			GameObject tSlider = Child (tPanel, "Slider - " + tNames [i], typeof(UISlider), typeof(UISprite));
			// Each slider stands 55 below the one before: Hair Colour at 0, down to Chin, the
			// eleventh, at -550.
			tSlider.transform.localPosition = new Vector3 (0f, -55f * i, 0f);
			// The index is the slider's place in tNames, from 0 for Hair Colour to 10 for Chin.
			tSlider.AddComponent<GameChangeFace> ().index = i;
			GameObject tKnob = Sprite (tSlider, "Knob - " + tNames [i], "slider_knob");
			tKnob.AddComponent<GameSliderDrag> ();
			tKnob.AddComponent<UIPlaySound> ();
		}
	}

	static void DressScene (GameObject pRoot)
	{
		GameDressSceneManager tDress = pRoot.AddComponent<GameDressSceneManager> ();
		GameObject tUi = Child (pRoot, "UI Root (2D)");
		Button (tUi, GameButtonId.Common_Back);
		Button (tUi, GameButtonId.Common_Next);
		// The category buttons down the left, in a panel that slides.
		GameObject tCategories = Child (tUi, "Category Panel", typeof(TallenorUITransitionPlayer), typeof(GameSceneContentAutoEvade));
		Tagged ("UIPanel_DressCategory", "UIPanel_DressCategory", tCategories, typeof(UIPanel));
		// The category grid takes one item per line; the icon grid below takes two.
		Child (tCategories.transform.FindChild ("UIPanel_DressCategory").gameObject, "Grid", typeof(UIGrid)).GetComponent<UIGrid> ().maxPerLine = 1;
		// The item icons on the right, in a scrolling panel.
		GameObject tIcons = Tagged ("UIPanel_DressIcon", "UIPanel_DressIcon", tUi, typeof(TallenorUITransitionPlayer), typeof(UIScrollView), typeof(UIPanel));
		Child (tIcons, "Grid", typeof(UIGrid)).GetComponent<UIGrid> ().maxPerLine = 2;
		// The colour slider carries the dress colour controller, and its knob is draggable like
		// the role sliders' knobs.
		GameObject tColour = Child (tUi, "Slider - Dress Colour", typeof(UISlider), typeof(UISprite), typeof(GameDressColorController));
		Sprite (tColour, "Knob - Dress Colour", "slider_knob").AddComponent<GameSliderDrag> ();
		// All five fields load prefabs that DressPrefabs registers.
		tDress.uiCategoryButtonObjectPrefab = Resources.Load ("dress_category_button") as GameObject;
		tDress.uiIconItemObjectPrefab = Resources.Load ("dress_icon_button") as GameObject;
		tDress.uiIconItemEmptyObjectPrefab = Resources.Load ("dress_icon_empty") as GameObject;
		tDress.uiIconClearItemObjectPrefab = Resources.Load ("dress_icon_clear") as GameObject;
		tDress.unlockEffectPrefab = Resources.Load ("dress_unlock_effect") as GameObject;
	}

	static void MakeUpScene (GameObject pRoot)
	{
		GameMakeUpSceneManager tMakeUp = pRoot.AddComponent<GameMakeUpSceneManager> ();
		// The makeup scene adds a Props root of its own, tagged Scene_Prop_Root.
		Tagged ("Props", "Scene_Prop_Root", pRoot);
		GameObject tUi = Child (pRoot, "UI Root (2D)");
		Button (tUi, GameButtonId.Common_Back);
		Button (tUi, GameButtonId.Common_Next);
		GameObject tCategories = Tagged ("UIPanel_DressCategory", "UIPanel_DressCategory", tUi, typeof(UIPanel));
		Child (tCategories, "Grid", typeof(UIGrid)).GetComponent<UIGrid> ().maxPerLine = 1;
		GameObject tIcons = Tagged ("UIPanel_DressIcon", "UIPanel_DressIcon", tUi, typeof(TallenorUITransitionPlayer), typeof(UIScrollView), typeof(UIPanel));
		Child (tIcons, "Grid", typeof(UIGrid)).GetComponent<UIGrid> ().maxPerLine = 2;
		tMakeUp.uiCategoryButtonObjectPrefab = Resources.Load ("dress_category_button") as GameObject;
		var tIcon = Resources.Load ("dress_icon_button") as GameObject;
		// All nine makeup icon fields share one prefab, the same dress_icon_button the dress scene
		// uses.
		tMakeUp.uiIconItemObjectPrefab_eyebrows_shap = tMakeUp.uiIconItemObjectPrefab_eyelash = tMakeUp.uiIconItemObjectPrefab_eyeline = tIcon;
		tMakeUp.uiIconItemObjectPrefab_eyeshadow = tMakeUp.uiIconItemObjectPrefab_lip_gloss = tMakeUp.uiIconItemObjectPrefab_lipstick = tIcon;
		tMakeUp.uiIconItemObjectPrefab_painting = tMakeUp.uiIconItemObjectPrefab_pupil = tMakeUp.uiIconItemObjectPrefab_rouge = tIcon;
		tMakeUp.uiIconClearItemObjectPrefab = Resources.Load ("dress_icon_clear") as GameObject;
		tMakeUp.unlockEffectPrefab = Resources.Load ("dress_unlock_effect") as GameObject;
	}

	static void DressPrefabs ()
	{
		UnityHost.RegisterPrefab ("dress_category_button", pRoot => {
			pRoot.AddComponent<BoxCollider> ();
			pRoot.AddComponent<UIPlaySound> ();
			GameUIDressCategoryFrameSpriteButton tButton = pRoot.AddComponent<GameUIDressCategoryFrameSpriteButton> ();
			// Target and frame are two separate sprite children, Icon and Frame.
			tButton.target = Child (pRoot, "Icon", typeof(UISprite)).GetComponent<UISprite> ();
			tButton.frameTarget = Child (pRoot, "Frame", typeof(UISprite)).GetComponent<UISprite> ();
			tButton.contentData = new TallenorUIFrameSpriteButtonData ("", "", "");
		});
		UnityHost.RegisterPrefab ("dress_icon_button", pRoot => {
			pRoot.AddComponent<UISprite> ();
			pRoot.AddComponent<BoxCollider> ();
			pRoot.AddComponent<UIPlaySound> ();
			pRoot.AddComponent<GameUIDressIconSpriteButton> ();
			// Four hidden flag sprites, e.g. Sprite - Lock showing icon_lock.
			foreach (string tFlag in new[] { "Lock", "Free", "New", "Selected" })
				Sprite (pRoot, "Sprite - " + tFlag, "icon_" + tFlag.ToLowerInvariant ()).SetActive (false);
		});
		UnityHost.RegisterPrefab ("dress_icon_empty", pRoot => {
			// The empty icon gets no BoxCollider, unlike the item and clear icons.
			pRoot.AddComponent<UISprite> ().spriteName = "icon_empty";
			pRoot.AddComponent<GameUIDressIconSpriteButton> ();
		});
		UnityHost.RegisterPrefab ("dress_icon_clear", pRoot => {
			pRoot.AddComponent<UISprite> ().spriteName = "icon_clear";
			pRoot.AddComponent<BoxCollider> ();
			pRoot.AddComponent<GameUIDressIconSpriteButton> ();
		});
		UnityHost.RegisterPrefab ("dress_unlock_effect", pRoot => {
			pRoot.AddComponent<ParticleSystem> ();
			// The effect's continueTime is 1.
			pRoot.AddComponent<PimpleUiSignAutoDestory> ().continueTime = 1f;
		});
	}

	// The face presets, one button each, hidden until shown.
	public static GameObject FacePopup (GameObject pParent)
	{
		GameObject tPopup = Child (pParent, "Popup - Select Face");
		foreach (GameSelectFaceType tType in new[] { GameSelectFaceType.Face1, GameSelectFaceType.Face2, GameSelectFaceType.Face3, GameSelectFaceType.Face4 }) {
			// Each preset is a touchable texture named after its face type, Face1 to Face4.
			GameObject tFace = Child (tPopup, tType.ToString (), typeof(UITexture), typeof(BoxCollider));
			SelectFaceButton tButton = tFace.AddComponent<SelectFaceButton> ();
			tButton.gameSelectFaceType = tType;
			tButton.bgUiTexture = tFace.GetComponent<UITexture> ();
			// The selected and unselected textures are empty and differ only by name.
			tButton.selectBgTexture = new Texture2D { name = "face_selected" };
			tButton.unSelectBgTexture = new Texture2D { name = "face_unselected" };
		}
		// The popup is hidden once built, whatever the state of its parent.
		tPopup.SetActive (false);
		return tPopup;
	}

	// A store: close and restore, and one item per product with its buy button and label.
	static void Store (Component pStore)
	{
		GameObject tRoot = pStore.gameObject;
		Sprite (tRoot, "Button - Close", "store_close");
		Sprite (tRoot, "Button - Restore", "store_restore");
		// Items are named after each GameStoreProductId, the names GameStoreManagerBase looks up,
		// so every product gets an item; the mini store hides all but one itself.
		foreach (GameStoreProductId tId in Enum.GetValues (typeof(GameStoreProductId))) {
			GameObject tItem = Child (tRoot, tId.ToString ());
			Sprite (tItem, "Button - Buy", "store_buy");
			Label (tItem, "Label - Price");
		}
	}

	static void RegisterPrefabs ()
	{
		// Must run before anything loads these names; MapScene, DressScene and MakeUpScene load
		// prefabs registered here when they run.
		DressPrefabs ();
		DancePrefabs ();
		UnityHost.RegisterPrefab ("UI Root (2D) - Transition", pRoot => {
			Animation tAnimation = pRoot.AddComponent<Animation> ();
			// The transition has in, idle and out clips of length 1 each, and a percent label.
			Clip (tAnimation, "in", 1f);
			Clip (tAnimation, "idle", 1f);
			Clip (tAnimation, "out", 1f);
			Label (pRoot, "Label - Percent");
		});
		UnityHost.RegisterPrefab ("scene_manager_main", pRoot => {
			pRoot.AddComponent<GameMainSceneManager> ();
			// The main scene has just a Next button.
			Button (Child (pRoot, "UI Root (2D)"), GameButtonId.Common_Next);
		});
		UnityHost.RegisterPrefab ("scene_manager_map", MapScene);
		UnityHost.RegisterPrefab ("PopupTutorial", pRoot => {
			pRoot.AddComponent<GameUITutorialPopupData> ();
			// Each tutorial button also gets a click sound.
			foreach (GameButtonId tId in new[] { GameButtonId.Tutorial_GoDance, GameButtonId.Tutorial_GoFace, GameButtonId.Tutorial_Colse })
				Button (pRoot, tId).gameObject.AddComponent<UIPlaySound> ();
		});
		UnityHost.RegisterPrefab ("common_retaus", pRoot => {
			pRoot.AddComponent<GameRetaus> ();
			// The rating popup has Rate and Later sprites.
			Sprite (pRoot, "Button - Rate", "retaus_rate");
			Sprite (pRoot, "Button - Later", "retaus_later");
		});
		// Both stores get the layout Store builds; the mini one adds the EnterStore button its
		// manager listens for.
		UnityHost.RegisterPrefab ("common_normal_store", pRoot => Store (pRoot.AddComponent<GameNormalStoreManager> ()));
		UnityHost.RegisterPrefab ("common_mini_store", pRoot => {
			Store (pRoot.AddComponent<GameMiniStoreManager> ());
			Sprite (pRoot, "Button - EnterStore", "store_enter");
		});
		UnityHost.RegisterPrefab ("scene_manager_selectplace", pRoot => {
			pRoot.AddComponent<GameSelectPlaceSceneManager> ();
			GameObject tUi = Child (pRoot, "UI Root (2D)");
			Button (tUi, GameButtonId.Common_Back);
			Button (tUi, GameButtonId.Common_Next);
		});
		UnityHost.RegisterPrefab ("scene_manager_role", RoleScene);
		UnityHost.RegisterPrefab ("scene_manager_dress", DressScene);
		UnityHost.RegisterPrefab ("scene_manager_makeup", MakeUpScene);
		// The models that change shape: the face and, following it, the eyes and eyelashes.
		foreach (string tModel in new[] { "face_001", "eyecolor_001", "eyecolor_002", "eyelash_001", "eyelash_002" })
			UnityHost.RegisterPrefab ("Model/" + tModel, pRoot => pRoot.AddComponent<SkinnedMeshRenderer> ().gameObject.AddComponent<MegaMorph> ());
		foreach (string tProp in new[] { "Prop/cleanser", "Prop/lipsticks", "Prop/lip_gloss", "Prop/blushbrush", "Prop/eyeliner", "Prop/eyeshadowbrush" })
			UnityHost.RegisterPrefab (tProp, pRoot => {
				// Each prop has a renderer, a collider and an audio source, and a child tagged
				// Res_Point.
				pRoot.AddComponent<Renderer> ();
				pRoot.AddComponent<BoxCollider> ();
				pRoot.AddComponent<AudioSource> ();
				Tagged ("Res_Point", "Res_Point", pRoot);
			});
		// Each guide gets a single clip named guide, of length 2.
		foreach (string tGuide in new[] { "Prop/spa@yanxian", "Prop/spa@yanying", "Prop/spa@saihong" })
			UnityHost.RegisterPrefab (tGuide, pRoot => Clip (pRoot.AddComponent<Animation> (), "guide", 2f));
		UnityHost.RegisterPrefab ("common_background", pRoot => {
			pRoot.AddComponent<UITexture> ();
			// The background texture has a follower child.
			Child (pRoot, "follower");
		});
		UnityHost.RegisterPrefab ("CpButton", pRoot => {
			GameObject tButton = Child (pRoot, "Cross Promotion", typeof(BoxCollider), typeof(UnityEngine.UI.Button), typeof(CrossPromoButton), typeof(UpdateCrossButtonPos));
			// A click calls CrossPromoButtonClick, by method name, on the same object's
			// CrossPromoButton.
			tButton.GetComponent<UnityEngine.UI.Button> ().onClickTarget = tButton.GetComponent<CrossPromoButton> ();
			tButton.GetComponent<UnityEngine.UI.Button> ().onClickMethod = "CrossPromoButtonClick";
		});
		// Spa and photo both get GameBlankSceneManager.
		UnityHost.RegisterPrefab ("scene_manager_spa", pRoot => pRoot.AddComponent<GameBlankSceneManager> ());
		UnityHost.RegisterPrefab ("scene_manager_photo", pRoot => pRoot.AddComponent<GameBlankSceneManager> ());
	}
}
