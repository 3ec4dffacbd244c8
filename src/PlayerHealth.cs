/*
 * Registers for the OnDeathDetails event on its own object in Start, raises that event itself when
 * a hit takes health to 0, and learns it is dead from its own handler. Health and the slider's
 * maximum are set once in Start from the saved player level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Opsive.ThirdPersonController;

/// <summary>
/// Player health in a level. It scales with player level, flashes a damage overlay, clears the
/// level's no-damage flag on a hit and loses the level when health reaches 0.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	[SerializeField]
	private float health;
	private float MaxHealth;

	public Slider healthSlider;
	public Image damageImage;

	private GameController gameControllerRef;

	private bool damaged;
	[HideInInspector] public bool isDead;

	public float flashSpeed = 5f;
	public Color flashColour = new Color( 1f, 0f, 0f, 0.1f );

	void Start()
	{
		EventHandler.RegisterEvent<Vector3, Vector3>( gameObject, "OnDeathDetails", OnDeath );

		gameControllerRef = GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>();
		if( gameControllerRef == null )
		{
			Debug.Log( "Game Controller is NULL" );
		}

		if( healthSlider == null )
		{
			Debug.LogError( "Slider is NULL" );
		}
		else
		{
			int v_playerLevelValue = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_PLAYER_LEVEL.ToString() );
			// Health grows with level by √(100π) ≈ 17.72 per level: level 1 gives about 117.7,
			// level 5 about 188.6.
			Health = 100f + Mathf.Sqrt( 100 * Mathf.PI ) * v_playerLevelValue;

			MaxHealth = Health;

			healthSlider.maxValue = MaxHealth;
			healthSlider.DOValue( healthSlider.maxValue, 0.15f );
		}

		if( damageImage == null )
		{
			Debug.LogError( "DamageImage is NULL" );
		}
	}

	public float Health
	{
		get { return health; }
		set
		{
			health = value;
			// Clamped at 0, so 10 health minus 25 damage leaves 0, not −15.
			if( health < 0 )
			{
				health = 0;
			}
		}
	}

	void Update()
	{
		if( damaged )
		{
			damageImage.color = flashColour;
		}
		else
		{
			damageImage.color = Color.Lerp( damageImage.color, Color.clear, flashSpeed * Time.deltaTime );
		}

		// damaged lasts one frame: the frame after a hit shows flashColour, and later frames lerp
		// toward clear; at flashSpeed 5 and 60 fps each frame covers about 8% of the remaining
		// gap.
		damaged = false;
	}

	public void TakeDamage( int _damage )
	{
		// A hit after death changes nothing, so the level is lost once.
		if( isDead )
		{
			return;
		}

		damaged = true;
		gameControllerRef.bCompletedLevelwithoutTakingDamage = false;

		Health -= _damage;
		healthSlider.DOValue( Health, 0.15f );

		if( Health <= 0 )
		{
			EventHandler.ExecuteEvent<Vector3, Vector3>( gameObject, "OnDeathDetails", Vector3.zero, Vector3.zero );

			gameControllerRef.GameOverLose();
		}
	}

	void OnDeath( Vector3 _force, Vector3 _position )
	{
		isDead = true;
	}

	void OnDestroy()
	{
		// Unregisters with the same object, name and handler that Start registered.
		EventHandler.UnregisterEvent<Vector3, Vector3>( gameObject, "OnDeathDetails", OnDeath );
	}
}
