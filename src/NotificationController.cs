/*
 * Wraps the native plugin's notification service in one persistent Unity component. Awake keeps
 * the first instance as the static controller across scene loads and destroys later copies.
 * Callers register notification types and remote notifications, then schedule local reminders.
 * OnEnable and OnDisable attach and detach handlers on the service's static events, and the result
 * of remote registration is passed on to the two static delegates.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

public class NotificationController : MonoBehaviour {

    #region Declare action
    public delegate void FailedToRegisterForRemoteNotifications();
    public delegate void SuccessfullyRegisteredForRemoteNotifications(string deviceToken);
    /// <summary>
    /// Callers assign these static delegates. If they are left null, a failed registration is only
    /// logged and a successful one is dropped.
    /// </summary>
    public static FailedToRegisterForRemoteNotifications onFailedToRegisterForRemoteNotifications;
    public static SuccessfullyRegisteredForRemoteNotifications onSuccessfullyRegisteredForRemoteNotifications;
    #endregion

    /// <summary>
    /// This bit mask is set in the Inspector and passed unchanged to RegisterNotificationTypes.
    /// </summary>
    [SerializeField, EnumMaskField(typeof(NotificationType))]
    private NotificationType m_notificationType;

    public static NotificationController controller;

    #region Unity Method
    void Awake() 
    {
        if (controller == null)
        {
            // Only the first instance survives scene changes, so controller keeps pointing at a
            // live object. Any later duplicate destroys its own GameObject.
            DontDestroyOnLoad(gameObject);
            controller = this;
        }
        else if (controller != this)
        {
            Destroy(gameObject);
        }
    }
    #endregion

    #region Application methods
    public void RegisterForNotifications()
    {
        NPBinding.NotificationService.RegisterNotificationTypes(m_notificationType);
    }

    public void RegisterForRemoteNotifications()
    {
        NPBinding.NotificationService.RegisterForRemoteNotifications();
    }

    public void ScheduleNotification(string message, System.DateTime fireDate)
        {
        CrossPlatformNotification _notification = new CrossPlatformNotification();
        _notification.FireDate = fireDate;
        _notification.AndroidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        // Every scheduled notification shares this Android tag. The message becomes the title and
        // ticker text, while the body is a localized string with "!!!" appended.
        _notification.AndroidProperties.Tag = "daily_rewards";
        _notification.AndroidProperties.LargeIcon = "notif_large_icon.png";
        _notification.AlertBody = I2.Loc.ScriptLocalization.Get("clicktograb") + "!!!";
        _notification.AndroidProperties.ContentTitle = message;
        _notification.AndroidProperties.TickerText = message;
        NPBinding.NotificationService.ScheduleLocalNotification (_notification);
    }
    #endregion

    #region Event subscription
    protected void OnEnable()
    {
        NotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent += DidReceiveRemoteNotificationEvent;
        NotificationService.DidReceiveLocalNotificationEvent += DidReceiveLocalNotificationEvent;
    }

    protected void OnDisable()
    {
		// These removals pair with OnEnable. Without them, the static events would keep handlers
		// of a disabled or destroyed instance, and enabling the component again would add
		// duplicates.
		NotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent -= DidReceiveRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent -= DidReceiveLocalNotificationEvent;
    }
    #endregion

    #region Event callback methods
    private void DidReceiveLocalNotificationEvent(CrossPlatformNotification _notification)
    {
        Debug.Log("Received DidReceiveLocalNotificationEvent : " + _notification.ToString());
    }

    private void DidReceiveRemoteNotificationEvent(CrossPlatformNotification _notification)
    {
        Debug.Log("Received DidReceiveRemoteNotificationEvent : " + _notification.ToString());
    }

    private void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
    {
        // A null or empty error counts as success, even when the token is empty. Otherwise the
        // error is logged and the failure delegate fires without it.
        if (string.IsNullOrEmpty (_error))
        {
            if (onSuccessfullyRegisteredForRemoteNotifications != null)
            {
                onSuccessfullyRegisteredForRemoteNotifications(_deviceToken);
            }
        }
        else
        {
            Debug.Log ("Error in registering for remote notifications : " + _error);
            if (onFailedToRegisterForRemoteNotifications != null)
            {
                onFailedToRegisterForRemoteNotifications();
            }    
        }
    }
    #endregion
}
