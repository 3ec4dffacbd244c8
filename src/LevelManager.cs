/*
 * Gives access to the level and enemy assets. Lookups by scene id compare each entry's sceneId,
 * cast to int, with the given id or with GameManager's CurrentLevelId, and return the first match
 * or null. Flags set here live on the shared LevelBase objects, so every caller sees the change.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	/**
	  * PUBLIC VARS
	  **/
	public EnemyInfo EnemyAsset;
	public LevelInfo LevelAsset;


	/**
	  * UNITY MONOBEHAVIOUR METHODS
	  **/
	void Awake()
	{
		if( EnemyAsset == null )
		{
			Debug.Log( "Enemy Asset is NULL" );
		}

		if( LevelAsset == null )
		{
			Debug.Log( "Level Asset is NULL" );
		}
	}


	/**
	  * PUBLIC METHODS
	  **/
	public LevelBase[] GetAllLevelInfo()
	{
		return LevelAsset.LevelList;
	}

	public LevelBase GetLevelInfo( int _levelId )
	{
		for( int i = 0; i < LevelAsset.LevelList.Length; i++ )
		{
			if( (int)LevelAsset.LevelList[i].sceneId == _levelId )
			{
				return LevelAsset.LevelList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Out-of-range indices, negative ones included, return null instead of throwing.
	/// </summary>
	public LevelBase GetLevelInfoByIndex( int _index )
	{
		for( int i = 0; i < LevelAsset.LevelList.Length; i++ )
		{
			if( i == _index )
			{
				return LevelAsset.LevelList[i];
			}
		}

		return null;
	}

	public LevelBase GetCurrentLevelInfo()
	{
		for( int i = 0; i < LevelAsset.LevelList.Length; i++ )
		{
			if( (int)LevelAsset.LevelList[i].sceneId == GameManager.Instance.CurrentLevelId )
			{
				return LevelAsset.LevelList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Counts active levels among the first _active entries; _active must not exceed the list
	/// length.
	/// </summary>
	public int GetActiveMissions( int _active )
	{
		int _count = 0;
		for( int i = 0; i < _active; i++ )
		{
			if( LevelAsset.LevelList[i].isActive )
			{
				_count += 1;
			}
		}

		return _count;
	}

	public LevelBase GetLevelIsPlaying()
	{
		for( int i = 0; i < LevelAsset.LevelList.Length; i++ )
		{
			if( (LevelAsset.LevelList[i].isPlaying) && ( (int)LevelAsset.LevelList[i].sceneId == GameManager.Instance.CurrentLevelId ) )
			{
				return LevelAsset.LevelList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Starts a level only if it is active, and returns true when it was already playing or has
	/// just been started. A level with that scene id must exist.
	/// </summary>
	public bool SetLevelToPlay( int _level )
	{
		LevelBase _currLevel = GetLevelInfo( _level );
		if( !_currLevel.isPlaying && _currLevel.isActive)
		{
			_currLevel.isPlaying = true;
		}
		
		return _currLevel.isPlaying;
	}

	public EnemyBase[] GetAllEnemyListInfo()
	{
		return EnemyAsset.EnemyList;
	}

	/// <summary>
	/// Indexes EnemyList by position, not by sceneId.
	/// </summary>
	public EnemyBase GetEnemyInfo( int _levelId )
	{
		return EnemyAsset.EnemyList[ _levelId ];
	}

	public EnemyBase GetCurrentLevelEnemyInfo()
	{
		for( int i = 0; i < EnemyAsset.EnemyList.Length; i++ )
		{
			if( (int)EnemyAsset.EnemyList[i].sceneId == GameManager.Instance.CurrentLevelId )
			{
				return EnemyAsset.EnemyList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Only the two flags are cleared; each level's settings stay.
	/// </summary>
	public void ResetAllLevels()
	{
		for( int i = 0; i < LevelAsset.LevelList.Length; i++ )
		{
			LevelAsset.LevelList[i].isActive = false;
			LevelAsset.LevelList[i].isPlaying = false;
		}
	}
}
