/*
 * Asset that lists, for each scene id, the enemy and boss prefabs that the level manager looks up.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyInfo : ScriptableObject
{
	/**
	  * PUBLIC VARS
	  **/
	public EnemyBase[] EnemyList;
}


[Serializable]
public class EnemyBase
{
	/**
	  * PUBLIC VARS
	  **/
	public EScenes sceneId = EScenes.SCENE_NONE;
	public GameObject[] enemyPrefab;
	public GameObject[] bossPrefab;
}
