/*
 * Holds one level's settings and runtime flags; LevelInfo is the asset that stores the list of
 * levels.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelBase
{
	/**
		* PUBLIC VARS
		**/
	public EScenes sceneId = EScenes.SCENE_NONE;
	public ELevelMode levelMode = ELevelMode.LEVEL_MODE_NONE; 
	public int enemyLevel = 0;
	public int survivalTimer = 0;
	public int spawnCount = 0;
	public bool isBossMode = false;
	public Vector2 hudPosition = Vector2.zero;
	public int rewardCoins = 0;
	public int rewardCandy = 0;
	public int rewardXP = 0;
	public bool isPlaying = false;
	public bool isActive = false;

	/// <summary>
	/// Clears isPlaying and isActive only for an active level; an inactive one is left as it is.
	/// </summary>
	public void LevelCompleted()
	{
		if( isActive )
		{
			isPlaying = false;
			isActive = false;
		}
	}

	/// <summary>
	/// Returns every field to its declared default, settings included.
	/// </summary>
	public void Reset()
	{
		sceneId = EScenes.SCENE_NONE;
		levelMode = ELevelMode.LEVEL_MODE_NONE; 
		enemyLevel = 0;
		survivalTimer = 0;
		spawnCount = 0;
		isBossMode = false;
		hudPosition = Vector2.zero;
		rewardCoins = 0;
		rewardCandy = 0;
		rewardXP = 0;
		isPlaying = false;
		isActive = false;
	}
}


[Serializable]
public class LevelInfo : ScriptableObject
{
	/**
	  * PUBLIC VARS
	  **/
	public LevelBase[] LevelList;
}
