/*
 * Times how long queued screen messages stay in the pool. The first message starts a coroutine
 * that waits the given delay, then removes the oldest message every showTime seconds plus a 0.1s
 * pause until the queue is empty. Other code can read the current messages through GetAllMessages
 * or MessagePoolCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenMessagePool : MonoBehaviour {
	private Queue<string> screenMessagePool;

	[SerializeField]
	private GameController gameControllerRef;
	bool bStartRoutine = false;

	[SerializeField]
	private float showTime = 2.0f;

	void Awake () {
		screenMessagePool = new Queue<string>();

		if(screenMessagePool == null)
		{
			Debug.Log("Game MessagePool not Created");
		}

		if(gameControllerRef == null)
		{
			Debug.Log("Game Controller is NULL");
		}
	}

	public void ShowMessage(string _message, float _time)
	{
		AddToMessagePool(_message, _time);
	}

	void AddToMessagePool(string _message, float _time)
	{
		screenMessagePool.Enqueue(_message);
		// Only the call that starts the coroutine sets the delay; _time passed with later messages
		// is ignored while it runs.
		NotifyMessage(_time);
	}
	
	void RemoveMessageFromPool()
	{
		// ClearPool may have emptied the queue while the coroutine waited.
		if(screenMessagePool.Count != 0)
		{
			screenMessagePool.Dequeue();
		}
	}
	
	public void ClearPool()
	{
		screenMessagePool.Clear();
	}
	
	public int MessagePoolCount()
	{
		return screenMessagePool.Count;
	}
	
	public string[] GetAllMessages () {
		
		return screenMessagePool.ToArray();
	}

	void NotifyMessage(float _time)
	{
		if(!bStartRoutine)
		{
			bStartRoutine = true;
			StartCoroutine(ShowMessage(_time));
		}
	}

	IEnumerator ShowMessage(float _delay)
	{
		// For ShowMessage("a",1) then ShowMessage("b",5) at once: the delay ends at 1s, "a" leaves
		// at 3s and "b" at 5.1s, with the default showTime of 2.
		yield return new WaitForSeconds (_delay);
		while (screenMessagePool.Count != 0) {
			yield return new WaitForSeconds (showTime);
			RemoveMessageFromPool ();
			yield return new WaitForSeconds (0.1f);
		}
		// Resetting the guard lets the next message start a new coroutine with its own delay.
		bStartRoutine = false;
	}

	void OnDestroy()
	{
		ClearPool();
	}
}
