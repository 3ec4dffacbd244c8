/*
 * Shows and hides the quest notification panel by driving its handler's state. The panel starts
 * inactive. Showing activates it, fills in localized text and requests the show animation. Hiding
 * only requests the hide animation.
 */
using UnityEngine;
using DG.Tweening;

public class NotificationHudController : MonoBehaviour 
{
	public GameObject questNotificationHandlerObj;
	private QuestNotificationHandler questNotificationHandlerRef;

	void Start()
	{
		if(questNotificationHandlerObj == null)
		{
			Debug.LogError("Quest Notification Handler is NULL");
		}
		else
		{
			questNotificationHandlerRef = questNotificationHandlerObj.GetComponent<QuestNotificationHandler>();
			questNotificationHandlerObj.SetActive(false);
		}
	}

	public void ShowQuestNotification(string _message)
	{
		// A show request while a notification is still shown or hiding does nothing here; queued
		// waiting is done by the caller.
		if(questNotificationHandlerRef.QuestNotifState == EAnimator.DEFAULT_STATE)
		{
			questNotificationHandlerObj.SetActive(true);
			// The incoming message is used as a localization key, not as display text.
			questNotificationHandlerRef.notificationAchievedText.text = I2.Loc.ScriptLocalization.Get(_message);
			questNotificationHandlerRef.QuestNotifState = EAnimator.SHOW_STATE;
		}
	}

	//call hide after 2 secs;
	public void HideQuestNotification()
	{
		// Hide only acts from the shown state, so repeated or early hide calls are ignored.
		if(questNotificationHandlerRef.QuestNotifState == EAnimator.SHOW_STATE)
		{
			questNotificationHandlerRef.QuestNotifState =  EAnimator.HIDE_STATE;
		}
	}
}
