/*
 * Builds the tutorial scene in code: a canvas, a player tagged Player with its health component
 * and a child ray controller, a main camera, and a TutorialController wired to touch controls,
 * message texts, two half-screen images, enemy spawn points, an enemy prefab and the player.
 * TutorialEnemy assembles that prefab from one root, with its controller, movement, health, attack
 * and observer components linked to each other.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial: its steps, the tutorial player and the tutorial enemy.
/// </summary>
public static partial class Scenes
{
	static void Tutorial()
	{
		GameObject canvas = Make.Ui("Canvas");
		// The Player tag is the one EnemyAttack's triggers test for.
		GameObject player = Make.Obj("Player", null, true, "Player");
		Make.Add<Collider>(player);
		Make.Add<PlayerTutHealth>(player, new { healthSlider = Make.Add<Slider>(Make.Ui("PlayerHealth", canvas)), damageImage = Make.Image("DamageImage", canvas) });
		GameObject ray = Make.Obj("Ray", player);
		Make.Add<RayTutController>(ray, new { animatorRef = Make.Add<Animator>(ray) });
		Make.Add<Camera>(Make.Obj("Camera", null, true, "MainCamera"));

		GameObject messageBox = Make.Ui("MessageBox", canvas);
		// TutorialEnemy runs while this anonymous object is built, so the enemy prefab exists
		// before the TutorialController is added.
		Make.Add<TutorialController>(Make.Obj("TutorialController", null, true, "GameController"), new
		{
			touchControllerRef = Make.Add<TouchController>(Make.Ui("TouchControls", canvas), new
			{
				sticks = new[] { new TouchStick { name = "Move" } },
				touchZones = new[] { new TouchZone { name = "Fire" }, new TouchZone { name = "Aim" } }
			}),
			messageBox = messageBox,
			textMessage = Make.Text("TextMessage", canvas),
			messageInBox = Make.Text("TextInBox", messageBox),
			leftScreenRef = Make.Image("LeftScreen", canvas, "tutorial_left_half").gameObject,
			rightScreenRef = Make.Image("RightScreen", canvas, "tutorial_right_half").gameObject,
			enemyRootPoint = Root("EnemySpawnPoints", new Vector3(-10, 0, 15), new Vector3(10, 0, 15)),
			enemyPrefab = TutorialEnemy(),
			playerRef = player
		});
		// Transform.Find looks up a plain name among direct children, so these strings must match
		// the names given to Make.Image above; a missing one makes .gameObject throw.
		Find(canvas, "LeftScreen").SetActive(false);
		Find(canvas, "RightScreen").SetActive(false);
	}

	static GameObject Find(GameObject parent, string name) { return parent.transform.Find(name).gameObject; }

	static GameObject TutorialEnemy()
	{
		GameObject root = Make.Obj("TutorialZom", null, true, "EnemyZom");
		Animator animator = Make.Add<Animator>(root);
		NavMeshAgent agent = Make.Add<NavMeshAgent>(root);
		Make.Add<Collider>(root);
		EnemyTutController controller = Make.Add<EnemyTutController>(root, new { animatorRef = animator });
		// The controller is added first without its movement and the movement is added pointing at
		// it; only then can the controller be given the movement through Make.Set, since each
		// refers to the other.
		Make.Set(controller, new { enemyMovementRef = Make.Add<EnemyTutMovement>(root, new { movementSpeed = 1.5f, enemyControllerRef = controller, navMeshAgentRef = agent }) });
		GameObject bar = Make.Ui("HealthBar", root);
		Make.Add<EnemyTutHealth>(root, new
		{
			healthSlider = Make.Add<Slider>(bar),
			healthFill = Make.Image("HealthFill", bar),
			enemyControllerRef = controller,
			hitParticles = Make.Add<ParticleSystem>(Make.Obj("HitParticles", root)),
			deathParticles = Make.Add<ParticleSystem>(Make.Obj("DeathParticles", root))
		});
		EnemyTutAttack attack = Make.Add<EnemyTutAttack>(root, new { enemyControllerRef = controller, attackDamage = 20 });
		Make.Add<EnemyTutEventObserver>(root, new { enemyControllerRef = controller, enemyAttackRef = attack });
		return Host.MakePrefab(root);
	}
}
