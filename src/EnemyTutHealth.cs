/*
 * Tracks a tutorial enemy's health, driven by "Damage" events that Awake registers on this object
 * through the Opsive EventHandler and OnDestroy unregisters. Each hit lowers Health and plays hit
 * particles. It also shows a slider that Update turns toward the main camera, and the slider hides
 * 5 seconds after the latest hit. When Health reaches 0, Death reports success to the
 * TutorialController and puts the shared EnemyTutController into its die state, so later hits are
 * ignored. It then plays a death sound chosen by root tag, disables every child collider, and
 * after delays sinks and destroys the object. Starting health grows with the saved player level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Opsive.ThirdPersonController;

public class EnemyTutHealth : MonoBehaviour {

	[SerializeField]
	private float		health;
	private float		MaxHealth;

	[SerializeField]
	private Slider		healthSlider;	

	[SerializeField]
	private Image		healthFill;		

	[SerializeField]
	private EnemyTutController		enemyControllerRef;

	private TutorialController		tutorialControllerRef;

	private Camera		faceCamera;

	[SerializeField]
	private ParticleSystem	hitParticles;	

	[SerializeField]
	private ParticleSystem	deathParticles;	

	private Collider[]		ColliderRef;

	void Awake() {
		EventHandler.RegisterEvent<float, Vector3, Vector3> (gameObject, "Damage", Damage);

		tutorialControllerRef = GameObject.FindGameObjectWithTag("GameController").GetComponent<TutorialController>();
		if(tutorialControllerRef == null) {
			Debug.LogError("Tut Controller is NULL");
		}

		faceCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		if (faceCamera == null) {
			Debug.LogError("Camera not Found");
		}

		if (healthSlider == null) {
			Debug.LogError("Health Slider is NULL");
		} else {

			int v_playerLevelValue = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());
			// Mathf.Sqrt(100 * PI) is about 17.72, so player level 3 gives 50 + 53.17, about 103.2
			// health. This runs only when the slider is assigned; otherwise health keeps its
			// inspector value and MaxHealth stays 0.
			Health = 50f + Mathf.Sqrt(100 * Mathf.PI) * v_playerLevelValue;

			MaxHealth = Health;

			healthSlider.maxValue 	= MaxHealth;
			healthSlider.value 		= healthSlider.maxValue;

			// The bar stays hidden until the first hit shows it.
			healthSlider.gameObject.SetActive(false);
		}

		if (healthFill == null) {
			Debug.LogError("Health Color is NULL");
		} else {
			healthFill.color	= Color.green;
		}

		if (enemyControllerRef == null) {
			Debug.LogError("Enemy Controller is NULL");
		}

		if (hitParticles == null) {
			Debug.LogError("Hit Particles is NULL");
		}

		if (deathParticles == null) {
			Debug.LogError("Death Particles is NULL");
		}

		ColliderRef = GetComponentsInChildren<Collider>();
		if (ColliderRef == null) {
			Debug.LogError("Collider is NULL");
		}
	}

	void Update() {
		// Look at user
		if (healthSlider.IsActive()) {
			healthSlider.transform.LookAt(faceCamera.transform.position);
		}
	}

	public void SetBossHealth() {
		int v_playerLevelValue = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());
		// For level 3 this gives 100 + 17.72 * 3 * 2.25, about 219.6. It overwrites the value set
		// in Awake, so it must be called after Awake has run.
		Health = 100f + Mathf.Sqrt(100 * Mathf.PI) * v_playerLevelValue * 2.25f;

		MaxHealth = Health;

		healthSlider.maxValue 	= MaxHealth;
		healthSlider.value 		= healthSlider.maxValue;
	}

	public float Health {
		get {
			return health;
		}

		// The setter floors health at 0, which is why Damage's Health <= 0 test matches a killing
		// hit exactly.
		set {
			health = value;
			if (health < 0) {
				health = 0;
			}
		}
	}

	public virtual void Damage(float _damageAmount, Vector3 _point, Vector3 _force) {

		// Hits on an enemy that is already dying return here, so Death and its score report run
		// only once.
		if (enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_DIE) {
			return;
		}

		Health -= _damageAmount;

		// Cancelling the pending hide before scheduling ShowHealthBar makes the 5-second hide
		// timer restart from the latest hit.
		CancelInvoke("HideHealthBar");
		Invoke("ShowHealthBar", 0);

		hitParticles.transform.position = _point;
		hitParticles.Play();

		if (Health <= 0) {
			Death();
		}
	}

	void Death() {
		
		tutorialControllerRef.TutorialSuccess();

		enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_DIE;

		if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
			if(transform.root.tag.Equals("EnemyZom")) {
				// Random.Range with ints excludes the max, so this adds 0 to 3 and picks one of
				// the four enum values that start at this member in declared order.
				EGameSfx v_randDieClip = EGameSfx.SOUND_FX_ZOM_DIE_FEMALE_WHEEE + Random.Range (0, 4);
				SoundManager.Instance.PlaySfxOneShot (v_randDieClip);
			} else if (transform.root.tag.Equals("EnemySlime")) {
				EGameSfx v_randDieClip = EGameSfx.SOUND_FX_SLIME_MINI_DIE1 + Random.Range (0, 2);
				SoundManager.Instance.PlaySfxOneShot (v_randDieClip);
			} else if (transform.root.tag.Equals("EnemyBat")) {
				// Range(0, 1) always returns 0, so this branch always plays this one clip.
				EGameSfx v_randDieClip = EGameSfx.SOUND_FX_BAT_DIE + Random.Range (0, 1);
				SoundManager.Instance.PlaySfxOneShot (v_randDieClip);
			} else if (transform.root.tag.Equals("EnemySpider")) {
				EGameSfx v_randDieClip = EGameSfx.SOUND_FX_BAT_DIE + Random.Range (0, 1);
				SoundManager.Instance.PlaySfxOneShot (v_randDieClip);
			}
		}

		if (transform.root.tag.Equals("EnemyBat")) {
			// FindChild looks only at direct children named "BatBody". The tween moves that child
			// to world y 0.2 over 3 seconds.
			Transform v_BatBodyTransform = gameObject.transform.FindChild ("BatBody");
			v_BatBodyTransform.DOMoveY (0.2f, 3f);
		}

		// With the colliders off, the corpse no longer blocks anything; sinking starts 5 seconds
		// later.
		SetAllColliders (false);
		Invoke("StartSinking", 5.0f);

		deathParticles.transform.position = transform.position;
		deathParticles.Play();
	}

	void ShowHealthBar() {
		healthSlider.gameObject.SetActive(true);
		healthSlider.DOValue(Health, 0.15f);
		// The colour shows the fraction of health left; for example, half health gives the colour
		// midway between red and green.
		healthFill.color = Color.Lerp(Color.red, Color.green, Health/MaxHealth);
		Invoke("HideHealthBar", 5.0f);
	}

	void HideHealthBar() {
		healthSlider.gameObject.SetActive(false);
	}

	void SetAllColliders(bool _val) {
		for (var i = 0; i < ColliderRef.Length; i++) {
			ColliderRef[i].enabled = _val;		
		}
	}

	void StartSinking() {
		// Sinks to world y -0.55 over 6 seconds, then destroys the object, which triggers
		// OnDestroy and unregisters the Damage handler.
		transform.DOMoveY(-0.55f, 6.0f).OnComplete(() => Destroy(gameObject));
	}

	void OnDestroy() {
		EventHandler.UnregisterEvent<float, Vector3, Vector3>(gameObject, "Damage", Damage);
	}

}
