/*
 * Single shared pool of GameObjects, where an object counts as free while inactive in the
 * hierarchy. Spawning reactivates a pooled object and recycling deactivates it. Objects are never
 * created here: callers register them with AddObject, and DestroyPool destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour 
{
	private static ObjectPoolManager _instance;
	private List<GameObject> pooledObjects;
	void Awake()
	{
		// A later copy destroys its own GameObject and leaves the first one as Instance.
		if(Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
		}
		pooledObjects = new List<GameObject>();
	}
	
	public static ObjectPoolManager Instance
	{
		get
		{
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}
	
	public void AddObject(GameObject obj)
	{
		// Added objects start active, so they count as in use until RecycleObject is called.
		obj.SetActive(true);
		pooledObjects.Add(obj);
	}
	
	public GameObject SpawnObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++) 
		{
			GameObject obj = pooledObjects[i];
			if(obj.activeInHierarchy.Equals(false))
			{
				obj.SetActive(true);
				return obj;
			}
		}
		// Returns null when every pooled object is active; the pool does not grow.
		return null;
	}

	public bool SpawnObject(GameObject obj)
	{
		// Returns false for an object not in the pool or already active, and true only when it was
		// reactivated.
		if(pooledObjects.Contains(obj))
		{
			if(obj.activeInHierarchy.Equals(false))
			{
				obj.SetActive(true);
				return true;
			}
			else return false;
		}
		else return false;
	}
	
	public void RecycleObject(GameObject obj)
	{
		if(pooledObjects.Contains(obj))
		{
			if(obj.activeInHierarchy.Equals(true))
			{
				obj.SetActive(false);
			}
		}
	}
	
	public void DestroyPool()
	{
		for (int i = 0; i < pooledObjects.Count; i++) {
			Destroy(pooledObjects[i]);
		}
		pooledObjects.Clear();
	}
}
