using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dream map and the three level scenes, and the enemy prefabs of the boot object's enemy
/// list.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Each entry is registered as a scene at its enum's int value, and also gets one EnemyBase and
	/// one map ImageData; adding a level here adds all three.
	/// </summary>
	static readonly EScenes[] LevelScenes = { EScenes.SCENE_BARNYARD, EScenes.SCENE_SWAMP, EScenes.SCENE_CRYSTALMINE };

	/// <summary>The map's mission button, loaded from Resources by MapController.</summary>
	static GameObject ButtonMap()
	{
		GameObject root = Make.Ui("ButtonMap");
		GameObject button = Make.Ui("Button", root);
		Make.Add<Image>(button, new { sprite = new Sprite("button_map") });
		Make.Add<Button>(button);
		Make.Image("ImageLoc", button);
		Make.Text("TextMode", button);
		return root;
	}

	/// <summary>Each level's enemy list: seven enemies of the four kinds, in the order of the
	/// spawn caps (2, 5, 7), and its boss.</summary>
	static EnemyInfo Enemies()
	{
		// The tag, not the name, picks the kind: three entries share EnemyZom and two share
		// EnemySlime. Keep the order, since the spawn caps in the summary count from the front of
		// this array.
		GameObject[] enemies =
		{
			Enemy("Zom", "EnemyZom", 1.5f, 8), Enemy("Zom2", "EnemyZom", 1.8f, 10), Enemy("Slime", "EnemySlime", 1.2f, 8),
			Enemy("Spider", "EnemySpider", 2.5f, 10), Enemy("Bat", "EnemyBat", 3.0f, 6), Enemy("Slime2", "EnemySlime", 1.4f, 12),
			Enemy("DirtMonster", "EnemyZom", 1.6f, 15)
		};
		GameObject[] bosses = { Enemy("Boss", "EnemyBoss", 1.2f, 25) };
		// All three levels share the same two arrays and the same prefab objects, so a change to
		// one level's enemy list shows in every level.
		return Make.Set(ScriptableObject.CreateInstance<EnemyInfo>(), new
		{
			EnemyList = LevelScenes.Select(scene => new EnemyBase { sceneId = scene, enemyPrefab = enemies, bossPrefab = bosses }).ToArray()
		});
	}

	/// <summary>
	/// Builds one enemy prefab. Speed becomes EnemyMovement.movementSpeed and damage becomes
	/// EnemyAttack.attackDamage; for example, DirtMonster moves at 1.6 and hits for 15.
	/// </summary>
	static GameObject Enemy(string name, string tag, float speed, int damage)
	{
		GameObject root = Make.Obj(name, null, true, tag);
		Animator animator = Make.Add<Animator>(root);
		NavMeshAgent agent = Make.Add<NavMeshAgent>(root);
		// EnemyAttack's trigger callbacks and the Hit command both rely on this collider.
		Make.Add<Collider>(root);
		// The controller and its movement reference each other, so the controller is added first
		// and its enemyMovementRef is filled in a second step.
		EnemyController controller = Make.Add<EnemyController>(root, new { animatorRef = animator });
		Make.Set(controller, new { enemyMovementRef = Make.Add<EnemyMovement>(root, new { movementSpeed = speed, enemyControllerRef = controller, navMeshAgentRef = agent }) });
		GameObject bar = Make.Ui("HealthBar", root);
		Make.Add<EnemyHealth>(root, new
		{
			healthSlider = Make.Add<Slider>(bar),
			healthFill = Make.Image("HealthFill", bar),
			enemyControllerRef = controller,
			hitParticles = Make.Add<ParticleSystem>(Make.Obj("HitParticles", root)),
			deathParticles = Make.Add<ParticleSystem>(Make.Obj("DeathParticles", root))
		});
		EnemyAttack attack = Make.Add<EnemyAttack>(root, new { enemyControllerRef = controller, attackDamage = damage });
		Make.Add<EnemyEventObserver>(root, new { enemyControllerRef = controller, enemyAttackRef = attack });
		// Only bats get a body, placed 2 units above the root.
		if (tag == "EnemyBat") Make.Obj("BatBody", root).transform.localPosition = new Vector3(0, 2, 0);
		return Host.MakePrefab(root);
	}

	/// <summary>
	/// Children are named name + index, as in "SwampPoints0", and the points are world positions.
	/// With no points, the RootPoint has no SpawnPoint children.
	/// </summary>
	static RootPoint Root(string name, params Vector3[] points)
	{
		GameObject root = Make.Obj(name);
		for (int i = 0; i < points.Length; i++)
			Make.Add<SpawnPoint>(Make.Obj(name + i, root)).transform.position = points[i];
		return Make.Add<RootPoint>(root);
	}

	static void Map()
	{
		GameObject canvas = Make.Ui("Canvas");
		// The button lambdas read map when clicked, not when built, so it can stay null until the
		// MapController is added at the end.
		MapController map = null;
		Make.Image("Background", canvas, "map");
		GameObject popup = Make.Ui("CanvasStartMission", canvas, false);
		Make.Button("StartMission", popup, () => map.StartMissionClicked());
		Make.Button("CloseMission", popup, () => map.CloseMissionPopup());
		Make.Button("Back", canvas, () => map.BackClicked());
		map = Make.Add<MapController>(Make.Obj("MapController"), new
		{
			canvasParent = Make.Ui("MissionButtons", canvas),
			BarnyardRootPoint = Root("BarnyardPoints", new Vector3(-300, 100), new Vector3(-250, -50), new Vector3(-200, 150)),
			SwampRootPoint = Root("SwampPoints", new Vector3(0, 100), new Vector3(50, -80), new Vector3(100, 120)),
			CrystalMineRootPoint = Root("CrystalMinePoints", new Vector3(250, 100), new Vector3(300, -60), new Vector3(350, 160)),
			objStartMission = popup,
			totalGoldCoins = Make.Text("TotalGoldCoins", canvas),
			totalCandy = Make.Text("TotalCandy", canvas),
			rewardCoins = Make.Text("RewardCoins", popup),
			rewardCandy = Make.Text("RewardCandy", popup),
			rewardXp = Make.Text("RewardXp", popup),
			imagePopupBanner = Make.Image("PopupBanner", popup),
			imageData = LevelScenes.Select(scene => new ImageData
			{
				sceneId = scene,
				buttonImages = new[] { new Sprite("map_button_" + scene.ToString().ToLowerInvariant() + "_1"), new Sprite("map_button_" + scene.ToString().ToLowerInvariant() + "_2") },
				popupImage = new Sprite("popup_" + scene.ToString().ToLowerInvariant())
			}).ToArray()
		});
	}

	static void Level()
	{
		GameObject canvas = Make.Ui("Canvas");
		// The lambdas below read game at click time; it is assigned once the GameController
		// exists.
		GameController game = null;

		GameObject player = Make.Obj("Player", null, true, "Player");
		Make.Add<Collider>(player);
		Make.Add<AudioSource>(player);
		Make.Add<PlayerExperience>(player);
		GameObject guns = Make.Obj("Guns", player);
		// One child of Guns per EGuns value except GUN_NONE, named after the value and in the
		// enum's value order.
		Make.Add<InventoryHandler>(player, new { guns = Enum.GetValues<EGuns>().Where(g => g != EGuns.GUN_NONE).Select(g => Make.Obj(g.ToString(), guns)).ToArray() });

		GameObject controls = Make.Ui("CanvasControls", canvas);
		Make.Add<PlayerHealth>(player, new { healthSlider = Make.Add<Slider>(Make.Ui("PlayerHealth", controls)), damageImage = Make.Image("DamageImage", controls) });
		TouchController touch = Make.Add<TouchController>(Make.Ui("TouchControls", controls), new
		{
			sticks = new[] { new TouchStick { name = "Move" } },
			touchZones = new[] { new TouchZone { name = "Fire" }, new TouchZone { name = "Aim" }, new TouchZone { name = "Pause" }, new TouchZone { name = "Grenade" } }
		});
		Text timer = Make.Text("TextTimer", controls);
		// The timer text starts hidden.
		timer.gameObject.SetActive(false);
		// TextDream starts fully transparent.
		HudController hud = Make.Add<HudController>(Make.Ui("Hud", controls), new { textTimer = timer, textDream = Make.Set(Make.Text("TextDream", controls), new { color = Color.clear }) });
		Make.Button("Pause", controls, () => game.PauseClicked());
		Make.Button("SwitchWeapon", controls, () => game.SwitchWeapon());

		GameObject pause = Make.Ui("CanvasPause", canvas);
		Make.Button("Resume", pause, () => game.PauseResumeClicked());
		Make.Button("PauseMenu", pause, () => game.PauseMenuClicked());
		SwitchImage music = SoundSwitch("Music", pause, ESprite.SOUND_MUSIC, () => game.MusicToggle());
		SwitchImage sfx = SoundSwitch("Sfx", pause, ESprite.SOUND_SFX, () => game.SfxToggle());
		GameObject win = Make.Ui("CanvasWin", canvas);
		// The win and lose menu buttons run the same handler as the pause menu.
		Make.Button("WinMenu", win, () => game.PauseMenuClicked());
		GameObject lose = Make.Ui("CanvasLose", canvas);
		Make.Button("LoseMenu", lose, () => game.PauseMenuClicked());

		GameObject notification = Make.Ui("Notification", canvas);
		GameObject quest = Make.Ui("QuestNotification", notification);
		Make.Add<Animator>(quest);
		Make.Add<QuestNotificationHandler>(quest, new { notificationAchievedText = Make.Text("TextAchieved", quest) });
		NotificationHudController notificationHud = Make.Add<NotificationHudController>(notification, new { questNotificationHandlerObj = quest });
		NotificationPoolManager pool = Make.Add<NotificationPoolManager>(notification);

		// The MainCamera tag lets Camera.main find this camera.
		GameObject gameplayCamera = Make.Obj("GameplayCamera", null, true, "MainCamera");
		Make.Add<Camera>(gameplayCamera);
		GameObject controller = Make.Obj("GameController", null, true, "GameController");
		game = Make.Add<GameController>(controller, new
		{
			EnemySpawnPoints = Root("EnemySpawnPoints", new Vector3(-20, 0, 20), new Vector3(20, 0, 20), new Vector3(0, 0, 30)),
			BossSpawnPoints = Root("BossSpawnPoints", new Vector3(0, 0, 25), new Vector3(10, 0, 25)),
			AmmoSpawnPoints = Root("AmmoSpawnPoints", new Vector3(-5, 0, 5), new Vector3(5, 0, 5)),
			HealthSpawnPoints = Root("HealthSpawnPoints", new Vector3(-5, 0, -5), new Vector3(5, 0, -5)),
			playerSpawnPoint = Make.Obj("PlayerSpawnPoint").transform,
			playerRef = player,
			hudControllerRef = hud,
			notificationHudControllerRef = notificationHud,
			screenHandlerRef = Make.Add<ScreenHandler>(Make.Obj("ScreenHandler"), new { canvasControlsAndHud = controls, canvasPause = pause, canvasWin = win, canvasLose = lose }),
			cameraManagerRef = Make.Add<CameraManager>(Make.Obj("CameraManager"), new { cameras = new[] { Make.Obj("CinematicCamera"), gameplayCamera, Make.Obj("LookAroundCamera") } }),
			AmmoPrefab = Host.MakePrefab(Make.Obj("AmmoBox", null, true, "Ammo")),
			HealthPrefab = Host.MakePrefab(Make.Obj("HealthBox", null, true, "Health")),
			touchControllerRef = touch,
			particlePlayerRef = Make.Add<ParticlePlayer>(Make.Obj("ParticlePlayer"), new { spawnParticle = Make.Add<ParticleSystem>(Make.Obj("SpawnParticle")) }),
			switchMusicRef = music,
			switchSfxRef = sfx,
			InventoryHandlerRef = player.GetComponent<InventoryHandler>(),
			textGoldCoins = Make.Text("TextGoldCoins", win),
			textCandy = Make.Text("TextCandy", win),
			textXp = Make.Text("TextXp", win)
		});
		// The pool was added before the GameController existed, so its reference is set here.
		Make.Set(pool, new { gameControllerRef = game });
		Make.Add<ScreenMessagePool>(controller, new { gameControllerRef = game });
	}
}
