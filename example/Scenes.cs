// The three scenes as the host builds them: only their roots, the components the code expects on them, the inspector
// fields it needs and the prefabs' data; the rest appears as placeholders when the code asks for it.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// the project's Script Execution Order: the sound controller awakes before the rest of its scene (the panels' Awake use it)
		EngineHost.SetExecutionOrder(typeof(XYSoundEffectControler), -100);
		EngineHost.SetAssetType("soundeffect/", typeof(AudioClip));
		EngineHost.SetAssetType("selection_line_stage", typeof(Texture));
		foreach (GiftType t in System.Enum.GetValues(typeof(GiftType))) EngineHost.RegisterAsset("Prefab/XYGiftView" + t, giftView(t));
		EngineHost.RegisterScene(Host.FirstScene, Loading);
		EngineHost.RegisterScene("MainScene", MainScene);
		EngineHost.RegisterScene("PlayScene", PlayScene);
	}

	static GameObject add(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static GameObject prefab(string name, params string[] children)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		foreach (string c in children) go.transform.FindChild(c);
		return go;
	}

	/// <summary>The loading scene: LoadScene and DataSource on the root with its UITips, and the objects that live across scenes.</summary>
	static void Loading()
	{
		GameObject root = add("Loading", null);
		root.AddComponent<LoadScene>();
		root.AddComponent<DataSource>();
		add("UITips", root.transform).AddComponent<XYUITipsControler>();

		GameObject global = add(AndroidHost.CallbackObject, null);
		global.AddComponent<MsgNotifyMgr>();
		global.AddComponent<XYParameterControler>();
		global.AddComponent<XYTalkingData>();
		global.AddComponent<XYShareControler>();
	}

	static void MainScene()
	{
		GameObject camera = add("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("soundeffect/bgm");
		camera.GetComponent<AudioSource>().loop = true;
		SceneRotate rotate = camera.AddComponent<SceneRotate>();
		rotate.cameraObject = camera.transform;
		// the globe: the road three levels below 3DGround that the marker tool places on, as in the tool's scene
		rotate.m3DGroundPrefab = prefab("3DGround", "Ground0/Nation0/ground0", "Ground1", "Ground2", "Ground3", "Ground4", "Ground5");
		Transform road = rotate.m3DGroundPrefab.transform.FindChild("Ground0/Nation0/ground0");
		road.localScale = new Vector3(8, 8, 1);
		rotate.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(9, 0));
		rotate.skyArr = new GameObject[5];
		for (int i = 0; i < rotate.skyArr.Length; i++) rotate.skyArr[i] = sky("Sky" + i, camera.transform);
		rotate.cloud1 = sky("Cloud1", camera.transform);
		rotate.cloud2 = sky("Cloud2", camera.transform);
		CreatePoint points = camera.AddComponent<CreatePoint>();
		points.ActivePoint = marker("ActivePoint");
		points.UnActivePoint = marker("UnActivePoint");
		points.CurrentPoint = marker("CurrentPoint");
		points.FBPoint = marker("FBPoint");
		// a marker's scale on the road: the size the marker tool gives it there
		points.mScale = new Vector3(1 / road.localScale.x, 1 / road.localScale.y, 1);

		GameObject ui = add("UIRoot", null);
		XYUIMainPanelControler main = ui.AddComponent<XYUIMainPanelControler>();
		main.MainCamera = camera.GetComponent<Camera>();
		InitUIPrefab prefabs = ui.AddComponent<InitUIPrefab>();
		prefabs.UIchoujiang = prefab("UIchoujiang");
		// each egg beside its prize label; the skill card holds no distance cover until the game adds one
		for (int i = 1; i <= 9; i++) prefabs.UIchoujiang.transform.FindChild("choujiang/eggs/egg" + i + "/egg" + i).parent.FindChild("Num").gameObject.AddComponent<UILabel>();
		Transform skillCard = prefabs.UIchoujiang.transform.FindChild("choujiang/eggs/skillTips");
		EngineHost.NotInScene(skillCard.FindChild("skill").gameObject, "cover");
		skillCard.gameObject.SetActive(false);
		prefabs.UIPanel = prefab("UIPanel");
		// The welfare list's items: each holds a background sprite and its pay code in the prefab.
		PayImmediateType[] gifts = { PayImmediateType.Gift_New, PayImmediateType.Gift_Youhui, PayImmediateType.Null, PayImmediateType.Gift_1mao, PayImmediateType.Gift_hammer, PayImmediateType.Null, PayImmediateType.Null };
		for (int i = 0; i < gifts.Length; i++)
		{
			GameObject item = prefabs.UIPanel.transform.Find("UIGift/Items/Grid/item_1" + i).gameObject;
			item.AddComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("UI/k_bg6");
			item.AddComponent<XYGiftItem>().payCode = gifts[i];
		}
		Transform tujian = prefabs.UIPanel.transform.Find("UITujian");
		tabs(tujian, 1, typeof(XYTujianHero), typeof(XYTujianSkill), typeof(XYTujianMonster), typeof(XYTujianObstacle));
		// The shop's tabs: bundles (named for shop rows 7..9), props (rows 1..6) and ingots (five tiers), and the buying pop-up.
		Transform shop = prefabs.UIPanel.transform.Find("UIShop");
		tabs(shop, 2, null, null, null);
		for (int i = 0; i <= 6; i++)
		{
			if (i <= 2) shop.Find("Content1/Item" + i).gameObject.AddComponent<XYCuxiaoItem>();
			if (i >= 1) shop.Find("Content2/Item" + i).gameObject.AddComponent<XYPropItem>();
			if (i >= 1 && i <= 5) shop.Find("Content3/Item" + i).gameObject.AddComponent<XYIngotItem>();
		}
		shop.Find("XYUI_BuyProp").gameObject.SetActive(false);
		// the atlas and the shop open when their code opens them
		tujian.gameObject.SetActive(false);
		shop.gameObject.SetActive(false);
		for (int i = 1; i <= 5; i++)
			foreach (string skin in new[] { "hero5", "hero10" })
				prefabs.UIPanel.transform.Find("UITujian/Content1/Scroll View/Grid/Item" + i + "/" + skin + "/icon").gameObject.AddComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("UI/TJ_lockB");
		prefabs.UpPanel = prefab("UpPanel");
		foreach (string colour in new[] { "Blue", "Green", "Purple", "Red", "Yellow" })
			prefabs.UpPanel.transform.FindChild("Hero" + colour + "/Tips").gameObject.AddComponent<UI2DSprite>();
		prefabs.UILevelSelectPanel = prefab("UILevelSelectPanel");
		prefabs.UILevelSelectPanel.AddComponent<TweenScale>();
		foreach (string colour in new[] { "Blue", "Green", "Purple", "Red", "Yellow" })
			for (int i = 1; i <= 3; i++)
				prefabs.UILevelSelectPanel.transform.FindChild("Skills/Hero" + colour + "/ScrollView/Grid/Hero" + i).gameObject.AddComponent<UICenterOnClick>();
		ui.AddComponent<XYAnimationControler>();
		EngineHost.NotInScene(ui, "UIchoujiang", "UIPanel", "UpPanel", "UILevelSelectPanel");
		// the tutorial's layer: the level-up pointer "guider" is there only once the game makes it
		EngineHost.NotInScene(add("GuidePanel", ui.transform), "guider");
		GameObject mainPanel = add("MainPanel", ui.transform);
		foreach (string b in new[] { "B_setting", "B_bag", "B_shop", "B_up", "B_lottery" }) add(b, mainPanel.transform);
		main.timerGift = add("Label", add("B_Timer", mainPanel.transform).transform).AddComponent<UILabel>();
		add("B_shihuiGift", mainPanel.transform);
		add("XYSoundEffectControler", mainPanel.transform).AddComponent<XYSoundEffectControler>();
		GameObject fb = add("FBLevelSelect", ui.transform);
		for (int i = 1; i <= 10; i++) fb.transform.FindChild("Levels/Point" + i);
		fb.SetActive(false);
		GameObject sign = add("SignPanel", ui.transform);
		sign.SetActive(false);
		sign.AddComponent<XYUISignControler>().url = SignServer.Start();
		EventDelegate closeSign = new EventDelegate(main, "close");
		closeSign.parameters[0] = new EventDelegate.Parameter(sign, null);
		add("close", sign.transform).AddComponent<UIButton>().onClick.Add(closeSign);
	}

	/// <summary>A panel's tabs Tab1..n: toggles of one group, each showing its Content (with the component given, if any).</summary>
	static void tabs(Transform panel, int group, params System.Type[] contents)
	{
		for (int i = 0; i < contents.Length; i++)
		{
			GameObject content = panel.Find("Content" + (i + 1)).gameObject;
			if (contents[i] != null) content.AddComponent(contents[i]);
			content.SetActive(false);
			GameObject tab = panel.Find("Tab" + (i + 1)).gameObject;
			tab.AddComponent<UIToggle>().group = group;
			tab.AddComponent<UIToggledObjects>().activate.Add(content);
		}
	}

	/// <summary>A gift offer's prefab: the view with its buttons and the content it scales in.</summary>
	static GameObject giftView(GiftType type)
	{
		GameObject go = prefab("XYGiftView" + type);
		XYGiftView view = go.AddComponent<XYGiftView>();
		view.btnOK = add("OK", go.transform).AddComponent<UIButton>();
		view.btnCancle = add("Cancle", go.transform).AddComponent<UIButton>();
		view.content = add("Content", go.transform).AddComponent<TweenScale>();
		return go;
	}

	/// <summary>A sky or cloud piece of the globe's backdrop.</summary>
	static GameObject sky(string name, Transform parent)
	{
		GameObject go = add(name, parent);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A level marker prefab: a collider the map's raycast finds.</summary>
	static GameObject marker(string name)
	{
		GameObject go = prefab(name);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static void PlayScene()
	{
		GameObject panel = add("Panel", null);
		panel.AddComponent<Scene>();
		Panel goals = panel.AddComponent<Panel>();
		goals.goalFinishAnimator1 = add("goal1", add("moves", panel.transform).transform).AddComponent<Animator>();
		goals.goalFinishAnimator2 = add("goal2", Host.Find("Panel/moves").transform).AddComponent<Animator>();
		goals.goalFinishAnimator3 = add("goal3", Host.Find("Panel/moves").transform).AddComponent<Animator>();
		// the new atlas entry's pop-up after a first clear
		panel.AddComponent<XYAnimationControler>().UIBOOM = add("UIBOOM", panel.transform);
		Host.Find("Panel/UIBOOM").SetActive(false);
		panel.AddComponent<XYUIEventControler>();
		panel.AddComponent<SkillControler>();
		GameObject camera2D = add("Camera", panel.transform);
		camera2D.AddComponent<Camera>().orthographicSize = 360;
		camera2D.transform.localPosition = new Vector3(270, 270, -100);
		add("XYSoundEffectControler", panel.transform).AddComponent<XYSoundEffectControler>();
		// the fail screen's buttons to grow stronger: XYUIFail listens on every child of Strong
		GameObject strong = add("Strong", add("Fail", add("UIFail", panel.transform).transform).transform);
		foreach (string b in new[] { "Fuli", "Lottery", "Up" }) add(b, strong.transform);
		playButtons(panel.GetComponent<Scene>());

		GameObject button = prefab("Button", "baozha_da", "baozha_xiao", "ParticleSystem");
		button.tag = "Button";
		button.AddComponent<MyButton>();
		button.AddComponent<BoxCollider>().size = new Vector3(90, 90, 1);
		button.AddComponent<LineRenderer>();
		// the cell's explosion: a burst that ends by itself, in the colour's material "<colour>_gai"
		button.transform.FindChild("ParticleSystem").gameObject.AddComponent<ParticleSystem>().loop = false;
		for (int colour = 1; colour <= 6; colour++) EngineHost.SetAssetType(colour + "_gai", typeof(Material));
		EngineHost.RegisterAsset("Button", button);
		GameObject node = prefab("Node");
		node.AddComponent<UI2DSprite>();
		node.AddComponent<Animation>();
		node.AddComponent<UI2DSpriteAnimation>();
		EngineHost.RegisterAsset("Node", node);

		GameObject up = add("UpScene", null);
		up.AddComponent<SaveCurrentUpScene>();
		GameObject upCamera = add("CameraForUpLayer", up.transform);
		upCamera.AddComponent<Camera>();
		upCamera.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("soundeffect/bgm");
		upCamera.GetComponent<AudioSource>().loop = true;
		upCamera.AddComponent<TestCameraShake>();
		// the heroes are instantiated into LayerHero by the level (Tools.initHero, checkHero for those not in the team)
		GameObject heroes = add("LayerHero", up.transform);
		heroes.AddComponent<XYSpineAnimationControler>();
		EngineHost.NotInScene(heroes, System.Enum.GetNames(typeof(HeroName)));
		up.AddComponent<UpSceneMove>().mCamera = upCamera.GetComponent<Camera>();
	}

	/// <summary>The play scene's buttons that no code binds, as the inspector points them at Scene: the five items (each passing
	/// its id from XYDaojuControler, -1 while locked), pause, and the pause and fail screens' continue, restart and back.</summary>
	static void playButtons(Scene scene)
	{
		Transform daoju = add("LayerDaoju", add("PlayField", scene.transform).transform).transform;
		XYDaojuControler ids = daoju.gameObject.AddComponent<XYDaojuControler>();
		foreach (string item in new[] { "hulu", "yinyangping", "linglongta", "bajiaoshan", "huangjinsheng" })
			button(item, daoju, scene, "onDaojuClick", ids, (item == "bajiaoshan" ? "bajiaoshang" : item) + "Id");
		// the item's tips: its panels in this order (the tap items', linglongta's colours "1".."5" in ColorType order, the button of fan and rope)
		GameObject tips = add("Tips", add("XYUIDaojuTips", daoju).transform);
		tips.transform.parent.gameObject.AddComponent<XYUIDaojuTips>();
		foreach (string t in new[] { "Tips1", "Tips2", "Tips3/Button" }) tips.transform.FindChild(t);
		string[] colours = { "blue", "purple", "red", "green", "yellow" };
		for (int i = 0; i < colours.Length; i++)
			add((i + 1).ToString(), tips.transform.FindChild("Tips2/BG")).AddComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("elementbasic/" + colours[i]);
		tips.SetActive(false);
		button("XYButtonPause", scene.transform, scene, "onPause");
		GameObject pause = add("Pause", add("UIPause", scene.transform).transform);
		button("XYButtonContinue", pause.transform, scene, "onContinue");
		button("XYButtonRestart", pause.transform, scene, "onRestart");
		button("XYButtonBack", pause.transform, scene, "onBackMainScene");
		pause.SetActive(false);
		button("XYButtonRestart", Host.Find("Panel/UIFail/Fail").transform, scene, "onRestart");
		// hidden until a lost level's XYUIFail.init shows it
		Host.Find("Panel/UIFail/Fail").SetActive(false);
	}

	static void button(string name, Transform parent, MonoBehaviour target, string method, Object argument = null, string field = null)
	{
		EventDelegate click = new EventDelegate(target, method);
		if (argument != null) click.parameters[0] = new EventDelegate.Parameter(argument, field);
		add(name, parent).AddComponent<UIButton>().onClick.Add(click);
	}
}
