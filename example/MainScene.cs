// The host's part: the "Main" scene and the menu's prefabs, as the engine would load them.
using UnityEngine;

/// <summary>
/// Builds the Main scene and the menu's prefabs in code. RegisterPrefabs pairs each resource path
/// with a builder that creates that prefab's object tree when the path is loaded. Make builds the
/// scene itself: a main camera, then UI Root with its camera, the menu buttons, the option window
/// and the three windows it opens, the get-life and quit popups, and the stage list. Each built
/// object is wired into the fields of MainMenu, Option, StageList and the rest, and then every
/// window is hidden. Window and GetLifeParts are shared shapes, and the stage HUD reuses
/// GetLifeParts.
/// </summary>
public static class MainScene
{
	public static void RegisterPrefabs()
	{
		Resources.Register("Prefabs/3rdParty", ThirdParty);
		// Four stage item prefabs, Stage0 to Stage3, each built by StageItem with its own index.
		for (int i = 0; i < 4; i++)
		{
			// Copies the counter because a for loop shares one variable across iterations, so a
			// lambda that captured i would see 4 when it is later called.
			int index = i;
			Resources.Register("Prefabs/MainMenu/Stage" + i, () => StageItem(index));
		}
		Resources.Register("Prefabs/MainMenu/CurrentStageDeco", () => Deco("CurrentStageDeco"));
		Resources.Register("Prefabs/MainMenu/CurrentStageDecoAni", () => Deco("CurrentStageDecoAni"));
		Resources.Register("Prefabs/MainMenu/EndLine", () => Build.Sprite("EndLine", null, "stage_end01").gameObject);
		Resources.Register("Prefabs/MainMenu/Loading", Loading);
		Resources.Register("Prefabs/UI/UITutorial", Tutorial);
		Resources.Register("Prefabs/UI/UILoadingDot", () => Build.Sprite("UILoadingDot", null, "loading_dot").gameObject);
		Resources.Register("Prefabs/UI/UINetworkStatus", () => Build.Label("UINetworkStatus", null, "Check the network connection.").gameObject);
		Resources.Register("Prefabs/GetLifeCountMain", GetLifeCountMain);
		Resources.Register("Prefabs/MainMenu/EndLine_Clear", () => Build.Sprite("EndLine_Clear", null, "stage_end02").gameObject);
	}

	static GameObject ThirdParty()
	{
		// One root holds the popup, ad and purchase managers, with the reachability verifier on a
		// child named callstate.
		GameObject go = new GameObject("3rdParty");
		go.AddComponent<PopupManager>();
		go.AddComponent<UnityAdsManager>();
		go.AddComponent<IABManager>();
		Build.Add<InternetReachabilityVerifier>("callstate", go.transform);
		return go;
	}

	static GameObject Loading()
	{
		GameObject root = new GameObject("Loading");
		Loading loading = root.AddComponent<Loading>();
		loading.loadingText = Build.Label("LoadingText", root.transform);
		// The review child is built and then deactivated, so its buttons exist but start hidden;
		// Host.Status adds "review asked" only while it is active.
		GameObject reviewObject = Build.Object("Review", root.transform);
		Review review = reviewObject.AddComponent<Review>();
		// The delegates bind to the Review component, so it has to be added before these buttons
		// are built.
		Build.Button("ReviewOK", reviewObject.transform, review.OnClickOK);
		Build.Button("ReviewCancel", reviewObject.transform, review.OnClickCancel);
		reviewObject.SetActive(false);
		loading.review = review;
		return root;
	}

	static GameObject Tutorial()
	{
		GameObject root = new GameObject("UITutorial");
		UITutorial tutorial = root.AddComponent<UITutorial>();
		root.AddComponent<Popup>();
		Build.Sprite("TutorialPage", root.transform, "tutorial01");
		Build.Button("TutorialClose", root.transform, tutorial.OnClickClose);
		return root;
	}

	static GameObject GetLifeCountMain()
	{
		GameObject root = new GameObject("GetLifeCountMain");
		GetLife getLife = root.AddComponent<GetLife>();
		GetLifeParts(getLife, "LifeMain");
		// Closing this window calls GetLife.Disable, the same handler the other get-life popups
		// use.
		Build.Button("LifeMainClose", root.transform, getLife.Disable);
		return root;
	}

	static GameObject StageItem(int index)
	{
		GameObject root = new GameObject("Stage" + index);
		// Set by hand because a root would otherwise stay on layer 0, and it comes first so that
		// the children made through Build.Object inherit UILayer.
		root.layer = Build.UILayer;
		StageMenuItem item = root.AddComponent<StageMenuItem>();
		item.stageNum = Build.Label("stageNum", root.transform);
		UIButton button = Build.Button("background", root.transform, item.OnClick);
		// The tween target moves from the button's own sprite to the number label. Host.Click
		// falls back to finding a button whose tweenTarget carries a UILabel with the typed text,
		// so this line is what makes a stage item clickable by its label.
		button.tweenTarget = item.stageNum.gameObject;
		// UIDragCamera on the background lets a drag that starts on an item move the list's
		// draggable camera.
		button.gameObject.AddComponent<UIDragCamera>();
		item.background = button.GetComponent<UISprite>();
		item.clearType = Build.Sprite("clearType", root.transform);
		item.stageLine = Build.Sprite("stageLine", root.transform);
		// Only the first item gets stageLine0; on the other items that field is left unset.
		if (index == 0)
			item.stageLine0 = Build.Sprite("stageLine0", root.transform);
		item.stageLinePerfect = Build.Sprite("stageLinePerfect", root.transform);
		item.perfectBackground = Build.Sprite("perfectBackground", root.transform, "stage_ring02");
		// The perfect ring is built hidden.
		item.perfectBackground.gameObject.SetActive(false);
		return root;
	}

	static GameObject Deco(string name)
	{
		// Both current-stage decorations use the same sprite and rotationSpeed 90;
		// Host.Decorations reports their angles.
		UISprite s = Build.Sprite(name, null, "stage_deco01");
		CurrentStageDeco deco = s.gameObject.AddComponent<CurrentStageDeco>();
		deco.rotationSpeed = 90f;
		return s.gameObject;
	}

	public static void Make()
	{
		Camera main = Build.Camera("Main Camera", null, 0);
		// The MainCamera tag is the one Camera.main looks up.
		main.tag = "MainCamera";

		Transform ui = Build.Object("UI Root", null).transform;
		// UI Root has no parent, so its layer is set here; everything built under it afterwards
		// inherits UILayer through Build.Object.
		ui.gameObject.layer = Build.UILayer;
		Camera uiCamera = Build.Camera("UI Camera", ui, Build.UILayer);
		uiCamera.gameObject.AddComponent<AudioListener>();
		// The UI camera carries the scene's AudioListener together with AudioListenerChecker.
		uiCamera.gameObject.AddComponent<AudioListenerChecker>();

		GameObject menuObject = Build.Object("MainMenu", ui);
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		GameObject items = Build.Object("MenuItems", menuObject.transform);
		Build.Tween(items);
		// MainMenu and Option both receive this same MenuItems object, which carries a disabled
		// TweenPosition from Build.Tween.
		menu.mainMenuItems = items;
		Transform play = Build.Button("Play", items.transform, menu.OnClickPlay).transform;
		// The decoration is a child of the Play button and spins with rotationSpeed 45;
		// Host.Decorations reports its angle.
		MainButtonDeco playDeco = Build.Sprite("PlayDeco", play, "home_deco01").gameObject.AddComponent<MainButtonDeco>();
		playDeco.rotationSpeed = 45f;
		Build.Button("Stage", items.transform, menu.OnClickStage);
		Build.Button("Option", items.transform, menu.OnClickOption);
		// Only the Life button's sprite is kept, in menu.life.
		menu.life = Build.Button("Life", items.transform, menu.OnGetLife).GetComponent<UISprite>();

		Build.Sprite("LoadAchievement", ui, "loading").gameObject.AddComponent<LoadAchievement>();

		// The option window and the popups it opens.
		Option option = Window<Option>("OptionWindow", ui, null);
		GameObject optionObject = option.gameObject;
		// This Popup becomes the parentPopup of the How, get-life and Google Play windows built
		// below.
		Popup optionPopup = option.GetComponent<Popup>();
		menu.optionWindow = optionObject;
		option.mainMenuItems = items;
		option.background_aos = Build.Object("Background_aos", optionObject.transform);
		option.background_ios = Build.Object("Background_ios", optionObject.transform);
		// There are two button sets with the same Option handlers. The aos set also has
		// GooglePlay, How and OptionClose, and the ios set has only BGM, Sound and life.
		Transform aos = option.background_aos.transform;
		Transform ios = option.background_ios.transform;
		option.bgmCheck = Build.Button("BGM", aos, option.OnClickBGM);
		option.soundCheck = Build.Button("Sound", aos, option.OnClickSound);
		option.removeADs = Build.Button("OptionLife", aos, option.OnClickGetLife);
		option.gameCenter = Build.Button("GooglePlay", aos, option.OnClickGameCenter);
		Build.Button("How", aos, option.OnClickHow);
		Build.Button("OptionClose", aos, option.OnClickClose);
		option.bgmCheck_ios = Build.Button("BGM_ios", ios, option.OnClickBGM);
		option.soundCheck_ios = Build.Button("Sound_ios", ios, option.OnClickSound);
		option.removeADs_ios = Build.Button("OptionLife_ios", ios, option.OnClickGetLife);

		How how = Window<How>("HowWindow", ui, optionPopup);
		GameObject howObject = how.gameObject;
		// Each child window gets the option object in its option field and is stored in one of
		// Option's window fields, so the two are linked both ways.
		how.option = optionObject;
		how.how1 = Build.Sprite("HowPage1", howObject.transform, "how01").gameObject;
		how.how2 = Build.Sprite("HowPage2", howObject.transform, "how02").gameObject;
		Build.Button("How1", howObject.transform, how.OnHow1);
		Build.Button("How2", howObject.transform, how.OnHow2);
		Build.Button("HowClose", howObject.transform, how.OnClickClose);
		option.howWindow = howObject;

		GetLifeTween lifeTween = Window<GetLifeTween>("GetLifeWindow", ui, optionPopup);
		GameObject lifeWindow = lifeTween.gameObject;
		lifeTween.option = optionObject;
		// GetLifeTween is passed where a GetLife is expected, so the parts go on it. Their
		// OptionLife prefix keeps the names apart from the other get-life windows, which matters
		// because Host.Click finds objects by name.
		GetLifeParts(lifeTween, "OptionLife");
		Build.Button("OptionLifeClose", lifeWindow.transform, lifeTween.OnClickClose);
		option.getLifeWindow = lifeWindow;

		GoogleplayPopup google = Window<GoogleplayPopup>("GooglePlayWindow", ui, optionPopup);
		GameObject googleObject = google.gameObject;
		google.option = optionObject;
		Build.Button("Achievement", googleObject.transform, google.OnAchievement);
		Build.Button("Leaderboard", googleObject.transform, google.OnLeaderboard);
		Build.Button("GooglePlayClose", googleObject.transform, google.OnClickClose);
		option.googlePlayWindow = googleObject;

		GameObject getLifeObject = Build.Object("GetLife", ui);
		GetLife getLife = getLifeObject.AddComponent<GetLife>();
		// Unlike the windows opened from Option, this popup and the quit popup have no
		// parentPopup.
		Build.Popup(getLifeObject);
		GetLifeParts(getLife, "Life");
		Build.Button("LifeClose", getLifeObject.transform, getLife.Disable);
		menu.getLife = getLifeObject;

		GameObject quitObject = Build.Object("QuitPopup", ui);
		QuitPopup quit = quitObject.AddComponent<QuitPopup>();
		Build.Popup(quitObject);
		Build.Button("Yes", quitObject.transform, quit.OnYes);
		Build.Button("No", quitObject.transform, quit.OnNo);
		menu.quitPopup = quitObject;

		// The stage list.
		GameObject stageBar = Build.Object("StageBar", ui);
		GameObject listRoot = Build.Object("StageListRoot", ui);
		Build.Popup(listRoot);
		// The list root is a popup and holds its own TableCamera on UILayer; StageList gets that
		// camera's UIDraggableCamera and its transform.
		Camera tableCamera = Build.Camera("TableCamera", listRoot.transform, Build.UILayer);
		UIDraggableCamera dragCamera = tableCamera.gameObject.AddComponent<UIDraggableCamera>();
		UIScrollView scrollView = Build.Add<UIScrollView>("ScrollView", listRoot.transform);
		GameObject listObject = Build.Object("StageList", scrollView.transform);
		// UITable on StageList arranges whatever children the list holds.
		listObject.AddComponent<UITable>();
		StageList list = listObject.AddComponent<StageList>();
		list.dragCamera = dragCamera;
		list.camTransform = tableCamera.transform;
		list.stageListRoot = listRoot;
		list.mainMenu = menuObject;
		list.stageBar = stageBar;
		// Home sits on the stage bar, not on the list root, and calls StageList.OnHome.
		Build.Button("Home", stageBar.transform, list.OnHome);
		menu.stageBar = stageBar;
		menu.stageListRoot = listRoot;
		menu.stageList = list;
		menu.tableCamera = tableCamera;
		menu.scrollView = scrollView;

		// Hidden only after all wiring is done, so the scene opens with just the menu items, the
		// LoadAchievement sprite and the cameras active. GameObject.Find, which Host.Click uses,
		// skips inactive objects, so these buttons can be clicked only after their window is
		// shown.
		foreach (GameObject hidden in new[] { optionObject, howObject, lifeWindow, googleObject, getLifeObject, quitObject, stageBar, listRoot })
			hidden.SetActive(false);
	}

	/// <summary>
	/// A window that slides in and that back closes, parentPopup taking its place.
	/// </summary>
	static T Window<T>(string name, Transform parent, Popup parentPopup) where T : Component
	{
		// With a null parentPopup the window's Popup has no parent; the TweenPosition starts
		// disabled.
		GameObject go = Build.Object(name, parent);
		T window = go.AddComponent<T>();
		Build.Tween(go);
		Build.Popup(go, parentPopup);
		return window;
	}

	/// <summary>
	/// The life count, the ad button and the remove-ads button of a get-life window.
	/// </summary>
	public static void GetLifeParts(GetLife getLife, string prefix)
	{
		// Every part name starts with the prefix, so the four callers (Life, LifeMain, OptionLife,
		// NoLife) each get distinct names for GameObject.Find.
		Transform t = getLife.transform;
		getLife.background = Build.Sprite(prefix + "Background", t, "life_bg");
		getLife.lifeCount = Build.Object(prefix + "Count", t);
		// The count label is a child of lifeCount, so deactivating lifeCount hides the label with
		// it.
		getLife.lifeCountLabel = Build.Label(prefix + "CountLabel", getLife.lifeCount.transform);
		getLife.lifeSprite = Build.Sprite(prefix + "Sprite", t, "life 01");
		getLife.infinitySprite = Build.Sprite(prefix + "Infinity", t, "life_infinity").gameObject;
		// The infinity sprite starts hidden while the count and the life sprite show.
		getLife.infinitySprite.SetActive(false);
		getLife.showAdsSprite = Build.Button(prefix + "Ads", t, getLife.GetFreeLife).GetComponent<UISprite>();
		// showAdsSprite and free refer to the same ad button object.
		getLife.free = getLife.showAdsSprite.transform;
		getLife.purchase = Build.Button(prefix + "Purchase", t, getLife.PurchaseRemoveAds).transform;
		// The price label is a child of the purchase button.
		getLife.price = Build.Label(prefix + "Price", getLife.purchase).gameObject;
	}
}
