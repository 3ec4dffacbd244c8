/*
 * Tracks an enemy's health, shows it on a slider that turns toward the main camera, and runs the
 * kill and death sequence. Damage arrives through the "Damage" event registered in Awake and
 * removed in OnDestroy. Each hit lowers Health, shows the bar for five seconds and plays hit
 * particles. At zero health, Damage records the kill in the game controller, stored prefs, player
 * experience and achievements. Death then sets the EnemyController to its die state, turns off
 * colliders, and after five seconds sinks and destroys the object. The die state also makes Damage
 * ignore later hits.
 */
using UnityEngine;
using UnityEngine.UI;

using Opsive.ThirdPersonController;

using DG.Tweening;

public class EnemyHealth : MonoBehaviour
{
	[SerializeField]
	private float  health;
	/// <summary>
	/// Health at setup time, used as the slider maximum and as the divisor for the bar colour.
	/// </summary>
	private float  MaxHealth;
	[SerializeField]
	private Slider healthSlider;
	[SerializeField]
	private Image  healthFill;
	[SerializeField]
	private EnemyController enemyControllerRef;
	/// <summary>
	/// These three references are found by tag in Awake rather than assigned in the inspector.
	/// </summary>
	private GameController gameControllerRef;
	private PlayerExperience playerExperienceRef;
	private Camera faceCamera;
	[SerializeField]
	private ParticleSystem hitParticles;
	[SerializeField]
	private ParticleSystem deathParticles;
	/// <summary>
	/// Every collider on this object and its children, gathered once so Death can turn them all
	/// off.
	/// </summary>
	private Collider[] ColliderRef;


	
	
	//==[Unity Methods]===========================================================
	private void Awake()
	{
		// Lets the Opsive event system call Damage when a "Damage" event with amount, hit point
		// and force is sent to this GameObject. OnDestroy removes the same handler.
		EventHandler.RegisterEvent<float, Vector3, Vector3>(this.gameObject, "Damage", Damage);
		
		//set the game controller
		gameControllerRef = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		if(gameControllerRef == null) 	{ Debug.LogError("Game Controller is NULL");		}

		//set the player experience
		playerExperienceRef = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerExperience>();
		if(playerExperienceRef == null) 	{ Debug.LogError("Player Experience is NULL");		}

		faceCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		if(faceCamera == null) 			{ Debug.LogError("Camera not Found");          }

		//set the helth bar
		if(healthSlider == null)  		{ Debug.LogError("Health Slider is NULL");     }
		else
		{
			//level stuff
			int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());

			//Boss
			if(transform.root.tag.Equals("EnemyBoss"))
			{
				// Mathf.Sqrt(Mathf.PI * 100) is about 17.72. At player level 3 a boss gets (50 +
				// 53.17) * 20, about 2063, and at level 0 it gets 1000.
				Health = (50 + Mathf.Sqrt(Mathf.PI * 100) * playerLevel) * 20;
			}
			//Normal
			else
			{
				// At level 3 a normal enemy gets 50 + 53.17, about 103. Health starts at 50 and
				// grows linearly with the stored player level.
				Health = 50 + Mathf.Sqrt(Mathf.PI * 100) * playerLevel;
			}

			// The setup health becomes the maximum, and the slider starts full.
			MaxHealth = health;
			healthSlider.maxValue = MaxHealth;
			healthSlider.value = healthSlider.maxValue;

			// The bar stays hidden until the first hit shows it.
			healthSlider.gameObject.SetActive(false);
		}

		//set the health color
		if(healthFill == null) 		 { Debug.LogError("Health Color is NULL");      }
		else
		{
			healthFill.color = Color.green;
		}

		//set the enemy controller
		if(enemyControllerRef == null){ Debug.LogError("Enemy Controller is NULL"); }

		if(hitParticles == null) 	 { Debug.LogError("Hit Particles is NULL");     }
				
		if(deathParticles == null) 	 { Debug.LogError("Death Particles is NULL");   }

		ColliderRef = GetComponentsInChildren<Collider>();
		if(ColliderRef == null) 	 { Debug.LogError("Collider is NULL");   }
	}

	private void Update()
	{	
		//LookAt FaceCamera
		if (healthSlider.IsActive())
		{
			// While shown, the bar is turned toward the main camera every frame.
			healthSlider.transform.LookAt(faceCamera.transform.position);
		}
	}
	//============================================================================
	
	//==[Method]==========================================================
	/// <summary>
	/// Called Boss Health Level Up in GameController
	/// </summary>
	public void SetBossHealth()
	{
		//level stuff
		int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());
		//set health
		Health = 100 + Mathf.Sqrt(Mathf.PI * 100) * playerLevel * 2.25f;

		// At level 3 the health is 100 + 17.72 * 3 * 2.25, about 219.6. Both current and maximum
		// health are replaced, so damage already taken is discarded.
		MaxHealth = health;
		healthSlider.maxValue = MaxHealth;
		healthSlider.value = healthSlider.maxValue;
	}
	//===================================================================
	
	//==[Properties]=====================================================
	public float Health 
	{ 
		get { return health;}
		set 
		{
			// Negative values are clamped to zero, so a hit larger than the remaining health
			// leaves exactly 0. Values above MaxHealth are stored as given.
			health = value;
			if(health < 0)
			{ 
				health = 0;
			}
		}
	}
	//==============================================================================

	//==[Damage Method]==================================================
	/// <summary>
	/// Damages this enemy based on damageAmount
	/// </summary>
	/// <param name="_damageAmount">damage amount.</param>
	public virtual void Damage(float _damageAmount, Vector3 _point, Vector3 _force)
	{
		//but check if its dead, don't update the health
		if(enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_DIE) { return; }

		// With 103 health, a 40 damage hit leaves 63, and a 120 hit leaves 0 through the setter
		// clamp.
		Health = Health - _damageAmount;

		// Cancelling the pending hide first restarts the five-second timer from the latest hit, so
		// rapid hits keep the bar visible.
		CancelInvoke("HideHealthBar");
		Invoke("ShowHealthBar", 0);

		//particles
		hitParticles.transform.position = _point;
		// The one hit particle system is moved to each hit point before it plays.
		hitParticles.Play();

		//if its dead
		if(Health <= 0)
		{
			// The kill is counted on the game controller and in the stored total kills, which is
			// read, incremented and written back.
			gameControllerRef.totalKillCount++;

			int totalKills = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_KILLS.ToString());
			PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_KILLS.ToString(), totalKills + 1);


			// Each kill gives a flat 10 experience, whatever the enemy's tag or health.
			playerExperienceRef.ExperienceCurrent += 10;


			//stop moving
			//go to the Death Method
			Death();

			// These four tags check for a win after each kill. EnemyZom has no tag-specific
			// achievements, while slime, spider and bat kills each add one to all five of their
			// tiered counters.
			if(transform.root.tag.Equals("EnemyZom") || transform.root.tag.Equals("EnemySlime") || transform.root.tag.Equals("EnemyBat") || transform.root.tag.Equals("EnemySpider"))
			{					
				if(gameControllerRef.IsGameWin())
				{
					gameControllerRef.GameOverWin();
				}

				//Slime
				if (transform.root.tag.Equals("EnemySlime"))
				{
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL5_SLIME, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL10_SLIME, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL25_SLIME, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL50_SLIME, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL100_SLIME, 1);

				}
				//Spider
				else if (transform.root.tag.Equals("EnemySpider"))
				{
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL5_SPIDER, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL10_SPIDER, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL25_SPIDER, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL50_SPIDER, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL100_SPIDER, 1);
				}
				//Bat
				else if (transform.root.tag.Equals("EnemyBat"))
				{
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL5_BAT, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL10_BAT, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL25_BAT, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL50_BAT, 1);
					GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL100_BAT, 1);
				}
			}
			// Boss kills also check for a win and advance the first-boss-kill achievement.
			if(transform.root.tag.Equals("EnemyBoss"))
			{
				//call the game over
				if(gameControllerRef.IsGameWin())
				{
					gameControllerRef.GameOverWin();
				}

				GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_FIRST_BOSSKILL, 1);
			}

			//General
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_FIRSTKILL, 1);
			// Every kill of any tag, bosses included, adds one to each general tier, so each tier
			// counts the same kills toward its own goal.
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL25, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL50, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL100, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL250, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL500, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL1000, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL2500, 1);
			GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL5000, 1);
		}
	}

	private void Death()
	{
		// Setting the die state first makes later Damage calls return early. Through
		// EnemyController it also tells EnemyMovement to cancel its pending invokes and stop the
		// agent.
		enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_DIE;

		// Death sounds play only when the stored SFX preference is on.
		if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			if(transform.root.tag.Equals("EnemyZom"))
			{
				//some enemies sound
				EGameSfx gameSfx = EGameSfx.SOUND_ENEMY_ZOM_1 + UnityEngine.Random.Range(0, 4);

				// The sound is picked by enum offset. Integer Random.Range excludes its upper
				// bound, so Range(0, 4) picks one of four consecutive entries starting at
				// SOUND_ENEMY_ZOM_1.
				SoundManager.Instance.PlaySfxOneShot(gameSfx, 1f);
			}
			else if(transform.root.tag.Equals("EnemySlime"))
			{
				//some enemies sound
				EGameSfx gameSfx = EGameSfx.SOUND_ENEMY_SLIME_1 + UnityEngine.Random.Range(0, 2);

				// Slime picks one of two consecutive entries in the same way.
				SoundManager.Instance.PlaySfxOneShot(gameSfx, 1f);
			}
			else if(transform.root.tag.Equals("EnemyBat"))
			{
				//some enemies sound
				EGameSfx gameSfx = EGameSfx.SOUND_ENEMY_BAT_1 + UnityEngine.Random.Range(0, 1);

				SoundManager.Instance.PlaySfxOneShot(gameSfx, 1f);
			}
			else if(transform.root.tag.Equals("EnemySpider"))
			{
				//some enemies sound
				EGameSfx gameSfx = EGameSfx.SOUND_ENEMY_BAT_1 + UnityEngine.Random.Range(0, 1);

				SoundManager.Instance.PlaySfxOneShot(gameSfx, 1f);
			}
		}

		if(transform.root.tag.Equals("EnemyBat"))
		{
			Transform transformBat = this.gameObject.transform.FindChild("BatBody");
			// The BatBody child is moved to world Y 0.2 over three seconds while the rest of the
			// death runs.
			transformBat.DOMoveY(0.2f, 3f);
		}


		// With its colliders off, the body no longer collides with anything.
		SetAllColliders(false);
		
		// After five seconds the body starts sinking, and the object is destroyed once the sinking
		// ends.
		Invoke("StartSinking", 5);
		

		// Death particles play at the enemy's position, not at the last hit point.
		deathParticles.transform.position = transform.position;
		deathParticles.Play();
	}
	
	//UI stuff!
	private void ShowHealthBar()
	{
		healthSlider.gameObject.SetActive(true);
		// The slider tweens to the new health over 0.15 seconds.
		healthSlider.DOValue(Health, 0.15f);

		// Colour is taken from the new health, the value the tween moves the slider to.
		healthFill.color = Color.Lerp(Color.red, Color.green, Health/MaxHealth);
		
		// Hides the bar five seconds later, unless another hit cancels this first.
		Invoke("HideHealthBar", 5f);
	}
	private void HideHealthBar()
	{
		healthSlider.gameObject.SetActive(false);
	}
	
	private void SetAllColliders(bool _val)
	{
		for(int i = 0; i < ColliderRef.Length; i++)
		{
			ColliderRef[i].enabled = _val;
		}
	}
	
	//sink into the ground, then remove
	private void StartSinking()
	{
		// Moves the object down to world Y -0.55 over six seconds and destroys it only when that
		// tween completes.
		transform.DOMoveY(-0.55f, 6f).OnComplete(() =>
		{
			Destroy(gameObject); 
		});
	}
	//=============================================================================

	//==[UnityCallback]============================================================
	private void OnDestroy()
	{
		// Removes the handler registered in Awake, so the event system keeps no reference to the
		// destroyed component.
		EventHandler.UnregisterEvent<float, Vector3, Vector3>(gameObject, "Damage", Damage);
	}
	//=============================================================================

	//==[UnityEvents]==============================================================
	private void hp()
	{
		// Destroys this GameObject at once, without the sinking delay.
		Destroy (this.gameObject);
	}
	//=============================================================================



}
