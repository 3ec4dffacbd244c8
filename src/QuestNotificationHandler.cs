/*
 * Wraps the notification panel's Animator, where setting QuestNotifState fires the trigger named
 * for that state. The trigger names are ordered to match the EAnimator values. HideNotifDone puts
 * the panel back in the default state and deactivates it, which lets the next show request
 * through.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestNotificationHandler : MonoBehaviour 
{
	private Animator animatorRef;
	public Text notificationAchievedText;

	private string [] animatorState = {"DefaultState" , "ShowState" , "HideState"};

	private EAnimator notifState;
	// Use this for initialization
	void Awake () 
	{
		animatorRef = GetComponent<Animator>();
		if(animatorRef == null)
		{
			Debug.Log("Animator is NULL");
		}
		else
		{
			// Starting in the default state is what NotificationHudController checks before it
			// shows anything.
			QuestNotifState = EAnimator.DEFAULT_STATE;
		}
	}
	public EAnimator QuestNotifState 
	{
		set 
		{
			notifState = value;
			for (int i = 0; i < animatorState.Length; i++) 
			{
				if(i == (int) notifState)
				{
					// Only the matching trigger is set; triggers fired earlier and not yet
					// consumed stay set.
					animatorRef.SetTrigger(animatorState[i]);
				}
			}
		}
		get
		{
			return notifState;
		}
	}
	
	public void HideNotifDone ()
	{
		QuestNotifState = EAnimator.DEFAULT_STATE;
		// State is reset before deactivation, so the next ShowQuestNotification sees DEFAULT_STATE
		// even while the object is inactive.
		gameObject.SetActive(false);
	}
}
