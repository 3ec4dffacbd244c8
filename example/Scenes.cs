using System.IO;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// The build list: a builder per scene index, each making the objects that the scene's scripts
/// look up or bind. Art and sound are named blank placeholders.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Each name becomes a button in the menu's language popup and is passed to SetLanguage as
	/// _Language.
	/// </summary>
	static readonly string[] Languages = { "English", "Arabic", "Chinese", "French", "Japanese", "Korean", "Portuguese", "Russian", "Spanish" };

	/// <summary>A fresh player: the prefs file, the scenes of the build list, then scene 0.</summary>
	public static void Start(string prefsFile)
	{
		// Reset first, so that no objects or scene registrations from an earlier run remain.
		Host.Reset();
		// The prefs file is set before scene 0 loads, so Boot's PlayerPrefsPlus reads this file.
		PlayerPrefs.UseFile(prefsFile);
		Resources.folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
		// Registered before any scene loads, because MapController loads it from Resources.
		Resources.Register("ButtonMap", ButtonMap());
		Host.RegisterScene(0, Boot);
		// Levels take their enum values as indices; the other scenes use the fixed indices 4 to
		// 13.
		foreach (EScenes level in LevelScenes) Host.RegisterScene((int)level, Level);
		Host.RegisterScene(4, IntroVideo);
		Host.RegisterScene(5, Splash);
		Host.RegisterScene(6, Loading);
		Host.RegisterScene(7, Tutorial);
		Host.RegisterScene(8, Menu);
		Host.RegisterScene(9, Map);
		Host.RegisterScene(10, GunShop);
		Host.RegisterScene(11, InAppShop);
		Host.RegisterScene(12, AchievementsScreen);
		Host.RegisterScene(13, CharacterStats);
		Host.LoadNow(0);
	}

	static void Boot()
	{
		Make.Add<GameLoaderController>(Make.Obj("GameLoader"));
		GameObject language = Make.Obj("LanguageLoader");
		Make.Add<SetLanguage>(language);
		Make.Add<DefaultLanguageLoader>(language);

		GameObject managers = Make.Obj("Managers");
		Make.Add<PlayerPrefsPlus>(managers);
		// LevelManager gets the enemy list built by Enemies(), one entry per level scene.
		Make.Add<GameManager>(managers, new
		{
			LevelManagerRef = Make.Add<LevelManager>(managers, new { EnemyAsset = Enemies(), LevelAsset = Make.Asset<LevelInfo>("Levels") }),
			InventoryManagerRef = Make.Add<InventoryManager>(managers, new { inventoryAsset = Make.Asset<InventoryInfo>("Guns") }),
			AchievementsManagerRef = Make.Add<AchievementsManager>(managers, new { achievementAsset = Make.Asset<AchievementsInfo>("Achievements") })
		});
		Make.Add<SoundManager>(managers, new
		{
			musicSource = Make.Add<AudioSource>(Make.Obj("MusicSource", managers)),
			sfxSource = Make.Add<AudioSource>(Make.Obj("SfxSource", managers)),
			musicClips = Make.Clips<EGameMusic>(),
			sfxClips = Make.Clips<EGameSfx>()
		});
		Make.Add<Fader>(managers, new { fadeImage = Make.Set(Make.Image("FadeImage", managers, "fade_black"), new { color = Color.black }) });
		// Four products, matching the in-app shop's Product1 to Product4 buttons, which pass
		// indices 0 to 3.
		Make.Add<InAppManager>(managers, new
		{
			products = new[]
			{
				new InAppProduct { productId = "gold_small", price = 0.99f, currencyType = ECurrencyType.CURRENCY_TYPE_GOLDCOIN, amount = 2500 },
				new InAppProduct { productId = "gold_large", price = 2.99f, currencyType = ECurrencyType.CURRENCY_TYPE_GOLDCOIN, amount = 10000 },
				new InAppProduct { productId = "candy_small", price = 0.99f, currencyType = ECurrencyType.CURRENCY_TYPE_CANDY, amount = 10 },
				new InAppProduct { productId = "candy_large", price = 2.99f, currencyType = ECurrencyType.CURRENCY_TYPE_CANDY, amount = 50 }
			}
		});
		Make.Add<GameCenterManager>(managers);
		Make.Add<NotificationController>(managers, new { m_notificationType = NotificationType.Alert | NotificationType.Badge | NotificationType.Sound });
		Make.Add<NetworkController>(managers);
		Make.Add<WebView>(managers);
		Make.Add<WebViewController>(managers);
		Make.Add<ShareGameController>(managers);
		Make.Add<HeyzapController>(managers);
		Make.Add<MobileAppTrackingController>(managers, new { appID = "YOUR_MAT_ADVERTISER_ID", conversionKey = "YOUR_MAT_CONVERSION_KEY" });
		Make.Add<GameThriveController>(managers);
		Make.Add<UnityAnalyticsController>(managers);
		Make.Add<FlurryAnalyticsController>(managers);
		Make.Add<EverplayController>(managers);
		Make.Add<MessagePool>(managers);
		Make.Add<ObjectPoolManager>(managers);
	}

	static void IntroVideo()
	{
		// Waits 0.5 seconds before the video and 2 seconds after it, then loads the splash scene.
		Make.Add<VideoPlayer>(Make.Obj("VideoPlayer"), new { fileName = "intro.mp4", startDelay = 0.5f, endDelay = 2.0f, loadSceneAfterVideo = EScenes.SCENE_SPLASH });
	}

	static void Splash()
	{
		GameObject canvas = Make.Ui("Canvas");
		Make.Image("Background", canvas, "splash_background");
		Text message = Make.Text("TextMessage", canvas);
		GameObject splash = Make.Obj("SplashController");
		GameObject tap = Make.Button("TapToContinue", canvas, () => splash.GetComponent<SplashController>().TapToContinueClicked()).gameObject;
		Make.Add<FadeInOutText>(tap, new { textTap = Make.Text("TextTap", tap, "▶"), speed = 1.0f });
		Make.Add<SplashController>(splash, new { tapObj = tap, textMessage = message });
	}

	static void Loading()
	{
		GameObject canvas = Make.Ui("Canvas");
		Make.Add<LoadingManager>(Make.Obj("LoadingManager"), new
		{
			imageCharacter = Make.Image("ImageCharacter", canvas),
			textDescription = Make.Text("TextDescription", canvas),
			data = new[]
			{
				new loadingData { imageCharacter = new Sprite("loading_character_1"), textDescription = "hint1" },
				new loadingData { imageCharacter = new Sprite("loading_character_2"), textDescription = "hint2" },
				new loadingData { imageCharacter = new Sprite("loading_character_3"), textDescription = "hint3" }
			}
		});
	}

	static void Menu()
	{
		GameObject canvas = Make.Ui("Canvas");
		GameObject controller = Make.Obj("MenuController");
		// The lambdas read menu when clicked; it is set once the MenuController exists.
		MenuController menu = null;
		Make.Image("Background", canvas, "menu_room");
		GameObject ray = Make.Button("Ray", canvas, () => menu.RayClicked()).gameObject;
		Make.Add<GlowController>(ray, new { animatorRef = Make.Add<Animator>(ray) });
		GameObject snore = Make.Image("Snore", ray, "snore_z").gameObject;
		Make.Add<SnoreEffect>(snore, new { speed = 2.0f });

		string[] places = { "Ray", "PiggyBank", "RibbonWall", "ToyBox", "Computer" };
		System.Action[] clicks = { () => menu.RayClicked(), () => menu.PiggyClicked(), () => menu.RibbonClicked(), () => menu.ToyBoxClicked(), () => menu.ComputerClicked() };
		MenuData[] menuData = new MenuData[places.Length];
		for (int i = 0; i < places.Length; i++)
		{
			// A per-iteration copy. A lambda over clicks[i] would see i = 5 after the loop and
			// index past the end.
			System.Action click = clicks[i];
			// Place 0 reuses the Ray button made above instead of making a second one.
			GameObject place = i == 0 ? ray : Make.Button(places[i], canvas, () => click()).gameObject;
			GameObject glow = Make.Image(places[i] + "Glow", place, "glow_" + places[i].ToLowerInvariant()).gameObject;
			menuData[i] = new MenuData
			{
				fadeImage = Make.Add<FadeInOutImage>(glow, new { animatorRef = Make.Add<Animator>(glow) }),
				arrowPoints = (RectTransform)Make.Ui(places[i] + "ArrowPoint", place).transform
			};
			// Arrow points sit 100 apart on x at y = 200: 0, 100, 200, 300, 400.
			menuData[i].arrowPoints.anchoredPosition = new Vector2(100 * i, 200);
		}

		Make.Button("Settings", canvas, () => menu.SettingsClicked());
		GameObject settings = Make.Ui("CanvasSettings", canvas, false);
		SwitchImage music = SoundSwitch("Music", settings, ESprite.SOUND_MUSIC, () => menu.MusicToggle());
		SwitchImage sfx = SoundSwitch("Sfx", settings, ESprite.SOUND_SFX, () => menu.SfxToggle());
		Make.Button("Languages", settings, () => menu.LanguagesClicked());
		Make.Button("Credits", settings, () => menu.CreditsClicked());
		Make.Button("Help", settings, () => menu.HelpClicked());
		Make.Button("Review", settings, () => menu.ReviewClicked());
		Make.Button("MoreGames", settings, () => menu.MoreGamesClicked());
		Make.Button("Share", settings, () => menu.ShareClicked());
		Make.Button("Reset", settings, () => menu.ResetGameClicked());
		Make.Button("SettingsClose", settings, () => menu.SettingsCloseClicked());

		GameObject credits = Make.Ui("CanvasCredits", canvas, false);
		Make.Image("CreditsText", credits, "credits");
		Make.Button("CreditsClose", credits, () => menu.CreditsCloseClicked());
		GameObject languages = Make.Ui("CanvasLanguages", canvas, false);
		foreach (string name in Languages)
		{
			GameObject button = Make.Ui(name, languages);
			SetLanguage setter = Make.Add<SetLanguage>(button, new { _Language = name });
			Make.Add<Button>(button).onClick.AddListener(setter.ApplyLanguage);
		}
		Make.Button("LanguagesClose", languages, () => menu.LanguagesCloseClicked());
		GameObject help = Make.Ui("CanvasHelp", canvas, false);
		Make.Image("HelpPage", help, "help_page");
		Make.Button("HelpClose", help, () => menu.HelpCloseClicked());
		GameObject reset = Make.Ui("CanvasResetMessage", canvas);
		Make.Button("ResetYes", reset, () => menu.ResetYesClicked());
		Make.Button("ResetNo", reset, () => menu.ResetNoClicked());

		menu = Make.Add<MenuController>(controller, new
		{
			arrowRef = Make.Image("Arrow", canvas, "arrow").gameObject,
			menuDataList = menuData,
			totalGoldCoins = Make.Text("TotalGoldCoins", canvas),
			totalCandy = Make.Text("TotalCandy", canvas),
			menuScreen = new[] { settings, credits, languages, help },
			messageScreenRef = reset,
			switchMusicRef = music,
			switchSfxRef = sfx
		});
	}

	/// <summary>A music or sfx switch: its button and the image that shows on or off.</summary>
	static SwitchImage SoundSwitch(string name, GameObject parent, ESprite state, UnityEngine.Events.UnityAction onClick)
	{
		Button button = Make.Button(name, parent, onClick);
		// Sprites are named after the lowercased switch name: "music_on" and "music_off".
		string sprite = name.ToLowerInvariant();
		return Make.Add<SwitchImage>(button.gameObject, new { State = state, currSprite = button.GetComponent<Image>(), spriteOn = new Sprite(sprite + "_on"), spriteOff = new Sprite(sprite + "_off") });
	}
}
