using UnityEngine;

/// <summary>
/// A group of spawn points: the SpawnPoint components of its children, found in Awake.
/// </summary>
public class RootPoint : MonoBehaviour
{
	[HideInInspector]
	public SpawnPoint[] spawnPoints;

	void Awake()
	{
		spawnPoints = GetComponentsInChildren<SpawnPoint>();
		if( spawnPoints.Length <= 0 )
		{
			Debug.Log( "Spawn Points is NULL" );
		}
	}
}
