/*
 * Keeps the tutorial player's health and its UI. Starting health grows with the saved player
 * level. Each TakeDamage call lowers health, tweens the slider and flashes damageImage. At 0
 * health it raises "OnDeathDetails" on this object, whose own handler sets isDead, and reports
 * failure to the TutorialController.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Opsive.ThirdPersonController;

public class PlayerTutHealth : MonoBehaviour {

	[SerializeField]
	private float		health;
	private float		MaxHealth;

	public Slider		healthSlider;		
	public Image		damageImage;

	private TutorialController		tutorialControllerRef;

	private bool 		damaged;
	[HideInInspector] public bool		isDead;

	public float 		flashSpeed = 5f;              
	public Color 		flashColour = new Color(1f, 0f, 0f, 0.1f);    

	void Start () {

		EventHandler.RegisterEvent<Vector3, Vector3> (gameObject, "OnDeathDetails", OnDeath);

		tutorialControllerRef = GameObject.FindGameObjectWithTag("GameController").GetComponent<TutorialController>();
		if (tutorialControllerRef == null) {
			Debug.Log("Tutorial Controller is NULL");
		}

		if (healthSlider == null) {
			Debug.LogError("Slider is NULL");
		} else {
			int v_playerLevelValue = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());
			// Level 2 gives 100 + 17.72 * 2, about 135.4.
			Health = 100f + Mathf.Sqrt(100 * Mathf.PI) * v_playerLevelValue;

			MaxHealth = Health;

			healthSlider.maxValue = MaxHealth;
			healthSlider.DOValue(healthSlider.maxValue, 0.15f);
		}

		if (damageImage == null) {
			Debug.LogError("DamageImage is NULL");
		}
	}

	public float Health {
		get {
			return health;
		}

		set {
			health = value;
			if (health < 0) {
				health = 0;
			}
		}
	}

	public void GotHealthPortion(float _percentFill) {

		// The heal amount depends only on MaxHealth; _percentFill is not read. For MaxHealth
		// 135.4, Sqrt(425.4) is about 20.6, and times PI that gives about 64.8.
		float _hpAmount = Mathf.Sqrt(MaxHealth * Mathf.PI) * Mathf.PI;
		// The base value is the slider's current value, which may still be mid-tween. The result
		// is clamped to the range 0 to MaxHealth.
		float _currHealthValue = Mathf.Clamp(healthSlider.value + _hpAmount, 0, MaxHealth);
		Health = _currHealthValue;
		healthSlider.DOValue(_currHealthValue, 0.15f);
	}

	void Update () {

		if (damaged) {
			damageImage.color = flashColour;
		} else {
			damageImage.color = Color.Lerp (damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
		}

		// damaged is cleared every frame, so the flash colour is set only on the frame of a hit
		// and then fades toward clear at flashSpeed.
		damaged = false;
	}

	public void TakeDamage (int _damage) {
		damaged = true;

		Health -= _damage;
		healthSlider.DOValue(Health, 0.15f);

		// Health stays floored at 0, so any later hit also enters this branch.
		if (Health <= 0) {
			
			EventHandler.ExecuteEvent<Vector3, Vector3> (gameObject, "OnDeathDetails", Vector3.zero, Vector3.zero);

			tutorialControllerRef.TutorialFailed();
		
		}
	}

	void OnDeath(Vector3 _force, Vector3 _position) {
		isDead = true;
	}

	void OnDestroy() {
		EventHandler.UnregisterEvent<Vector3, Vector3>(gameObject, "OnDeathDetails", OnDeath);
	}

}
