/*
 * Queues notification keys and plays them one at a time through the game controller's notification
 * HUD. It registers itself with the achievements manager in Start. A single coroutine, guarded by
 * bStartRoutine, shows the head of the queue for showTime seconds, then removes it, hides the
 * notification, pauses 0.1s and moves to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotificationPoolManager : MonoBehaviour {

	private Queue<string> queueNotifications;

	public GameController gameControllerRef;
	bool bStartRoutine = false;

	public float showTime = 2.0f;
	void Start () {
		GameManager.Instance.AchievementsManagerRef.notifPoolManagerRef = this;
		if(GameManager.Instance.AchievementsManagerRef.notifPoolManagerRef == null)
		{
			Debug.Log("Notification Pool Manager is NULL");
		}
		queueNotifications = new Queue<string>();
		
		if(queueNotifications == null)
		{
			Debug.Log("Queue not Created");
		}
		
		if(gameControllerRef == null)
		{
			Debug.Log("Game Controller is NULL");
		}
	}
	
	public void ShowNotificationMessage(string _message)
	{
		queueNotifications.Enqueue(_message);
		// Enqueue comes before NotifyMessage, so a message added while the coroutine runs is
		// picked up by its loop without a second coroutine.
		NotifyMessage();
	}

	void RemoveNotificationMessage()
	{
		// ClearPool may have emptied the queue while its message was shown.
		if(queueNotifications.Count != 0)
		{
			queueNotifications.Dequeue();
		}
	}
	
	public void ClearPool()
	{
		queueNotifications.Clear();
	}
	
	//display first message in pool;
	void NotifyMessage()
	{
		if(!bStartRoutine)
		{
			bStartRoutine = true;
			StartCoroutine(ShowMessage());
		}
	}
	
	IEnumerator ShowMessage()
	{
		while (queueNotifications.Count != 0) {
			// Peek keeps the message in the queue while it is on screen; it is removed only after
			// the wait.
			string message = queueNotifications.Peek ();
			gameControllerRef.notificationHudControllerRef.ShowQuestNotification(message);
			yield return new WaitForSeconds (showTime);
			RemoveNotificationMessage ();
			gameControllerRef.notificationHudControllerRef.HideQuestNotification();
			// Each message takes showTime plus 0.1s, so three messages at the default 2s take
			// about 6.3s.
			yield return new WaitForSeconds (0.1f);
		}
		// Clearing the guard after the loop lets the next ShowNotificationMessage start a fresh
		// coroutine.
		bStartRoutine = false;
	}

	void OnDestroy()
	{
		StopCoroutine(ShowMessage());
		ClearPool();
	}
}
