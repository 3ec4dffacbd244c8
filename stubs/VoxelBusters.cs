// Stand-in for VoxelBusters' native plugins (device services, not rebuilt): network connectivity from
// the machine's state; local notifications delivered once their fire date has passed; remote
// registration answered with an error (no push service here); a WebView that fetches its address
// for real; sharing and the popover log what they are given. The device's clock runs with the
// player's frames (Time.realtimeSinceStartup).
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using UnityEngine;

namespace VoxelBusters.Utility
{
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumMaskFieldAttribute : Attribute
	{
		public EnumMaskFieldAttribute(Type enumType) { }
	}
}

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static readonly UI UI = new UI();
		public static readonly Sharing Sharing = new Sharing();
		public static readonly NetworkConnectivity NetworkConnectivity = new NetworkConnectivity();
		public static readonly NotificationService NotificationService = new NotificationService();
	}

	public class UI
	{
		public void SetPopoverPointAtLastTouchPosition() { Debug.Log("[NativePlugins] popover at the last touch"); }
	}

	public class Sharing
	{
		public delegate void SharingCompletion(string result);

		public void ShareURLOnSocialNetwork(string message, string url, SharingCompletion onCompletion)
		{
			Debug.Log("[NativePlugins] share \"" + message + "\" " + url);
		}
	}

	public class NetworkConnectivity
	{
		public delegate void NetworkConnectivityChanged(bool isConnected);
		public static event NetworkConnectivityChanged NetworkConnectivityChangedEvent;

		public bool IsConnected { get; private set; }
		bool watching;

		public void Initialise()
		{
			if (!watching) NetworkChange.NetworkAvailabilityChanged += (sender, e) => Host.Post(() => Raise(e.IsAvailable));
			watching = true;
			Raise(NetworkInterface.GetIsNetworkAvailable());
		}

		void Raise(bool connected)
		{
			IsConnected = connected;
			if (NetworkConnectivityChangedEvent != null) NetworkConnectivityChangedEvent(connected);
		}
	}

	[Flags]
	public enum NotificationType { Badge = 1, Sound = 2, Alert = 4 }

	public class CrossPlatformNotification
	{
		public class AndroidSpecificProperties
		{
			public string ContentTitle, TickerText, Tag, LargeIcon;
		}

		public DateTime FireDate;
		public string AlertBody;
		public AndroidSpecificProperties AndroidProperties;

		public override string ToString()
		{
			return "[Notification: " + AlertBody + (AndroidProperties != null ? " / " + AndroidProperties.ContentTitle : "") + " at " + FireDate.ToString("HH:mm:ss") + "]";
		}
	}

	public class NotificationService
	{
		public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);
		public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;

		int lastId;

		public void RegisterNotificationTypes(NotificationType types)
		{
			Debug.Log("[NativePlugins] notification types " + types);
		}

		public void RegisterForRemoteNotifications()
		{
			if (DidFinishRegisterForRemoteNotificationEvent != null)
				DidFinishRegisterForRemoteNotificationEvent(null, "no push notification service on this machine");
		}

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			Host.AtRealtime(Time.realtimeSinceStartup + (float)(notification.FireDate - DateTime.Now).TotalSeconds, () =>
			{
				if (DidReceiveLocalNotificationEvent != null) DidReceiveLocalNotificationEvent(notification);
			});
			Debug.Log("[NativePlugins] scheduled " + notification);
			return (++lastId).ToString();
		}
	}

	public class WebView : MonoBehaviour
	{
		public delegate void WebViewFinishLoad(WebView webview);
		public delegate void WebViewFailLoad(WebView webview, string error);

		public static event WebViewFinishLoad DidFinishLoadEvent;
		public static event WebViewFailLoad DidFailLoadWithErrorEvent;

		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public Rect Frame;
		[NonSerialized] public string Content;

		[NonSerialized] Task<string> loading;

		/// <summary>Fetches the address; the finish or fail event comes in the next frame.</summary>
		public void LoadRequest(string url) { loading = client.GetStringAsync(url); }

		void Update()
		{
			if (loading == null) return;
			Task<string> done = loading;
			loading = null;
			try
			{
				Content = done.GetAwaiter().GetResult();
				if (DidFinishLoadEvent != null) DidFinishLoadEvent(this);
			}
			catch (Exception e)
			{
				if (DidFailLoadWithErrorEvent != null) DidFailLoadWithErrorEvent(this, e.Message);
			}
		}

		/// <summary>
		/// The page is never put on screen, as the plugin would do. Show only logs the length of
		/// the text that was fetched.
		/// </summary>
		public void Show() { Debug.Log("[WebView] shown: " + (Content ?? "").Length + " characters"); }
	}
}
