using UnityEngine;

/// <summary>
/// Plays the level's particle effects.
/// </summary>
public class ParticlePlayer : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem spawnParticle;

	void Awake()
	{
		if( spawnParticle == null )
		{
			Debug.Log( "Spawn Particle is NULL" );
		}
	}

	public void PlaySpawnParticle()
	{
		spawnParticle.Play();
	}
}
