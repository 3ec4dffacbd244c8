/*
 * First-in, first-out store of strings with add, remove-oldest, clear, count and a snapshot of all
 * entries in queue order, emptied when the component is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessagePool : MonoBehaviour 
{
	private Queue<string> messagePool;
	void Awake () 
	{
		messagePool = new Queue<string>();
		
		if(messagePool == null)
		{
			Debug.Log("messagePool not Created");
		}
	}
	
	public void AddToMessagePool(string _message)
	{
		messagePool.Enqueue(_message);
	}
	
	public void RemoveMessageFromPool()
	{
		// Throws InvalidOperationException from Queue.Dequeue if the pool is empty.
		messagePool.Dequeue();
	}
	
	public void ClearPool()
	{
		messagePool.Clear();
	}
	
	public int MessagePoolCount()
	{
		return messagePool.Count;
	}
	
	public string[] GetAllMessages()
	{
		return messagePool.ToArray();
	}

	void OnDestroy()
	{
		ClearPool();
	}
}
