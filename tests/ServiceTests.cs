/*
 * Calls the service controllers on the boot object the way start-up does and checks what each one
 * reports: notification registration and delivery, network state forwarding, a web view loading
 * from a local HTTP server, and the log lines of ads, tracking, push, analytics and recording.
 * Static event handlers are added and removed inside try/finally so a throwing call leaves no
 * listener behind for later tests.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The service controllers on the boot object, called as the start does.</summary>
public class ServiceTests
{
	[Fact]
	public void NotificationsRegisterFailRemoteRegistrationAndDeliverALocalOneWhenDue()
	{
		using Game game = new Game().Do("wait 0.1", "call NotificationController.RegisterForNotifications");
		// The controllers are called after 0.1 seconds, once the boot object has started.
		Assert.Contains("notification types Badge, Sound, Alert", game.Log);
		int failures = 0;
		// The handler counts calls; registering for remote notifications must fail exactly once.
		NotificationController.FailedToRegisterForRemoteNotifications failed = () => failures++;
		NotificationController.onFailedToRegisterForRemoteNotifications += failed;
		try { game.Do("call NotificationController.RegisterForRemoteNotifications"); }
		finally { NotificationController.onFailedToRegisterForRemoteNotifications -= failed; }
		Assert.Equal(1, failures);
		// A notification scheduled 3 seconds out must not have arrived after 2.5 seconds but must
		// have arrived after 3.5.
		game.Do("call NotificationController.ScheduleNotification Bonus 3", "wait 2.5");
		Assert.DoesNotContain("Received DidReceiveLocalNotificationEvent", game.Log);
		game.Do("wait 1");
		Assert.Contains("Received DidReceiveLocalNotificationEvent : [Notification: Your daily reward is waiting, tap to grab it!!! / Bonus", game.Log);
	}

	[Fact]
	public void NetworkConnectivityInitialisesAndForwardsItsState()
	{
		using Game game = new Game().Do("wait 0.1");
		bool? forwarded = null;
		NetworkController.NetworkConnectionChanged listener = connected => forwarded = connected;
		NetworkController.onNetworkConnectionChanged += listener;
		try { game.Do("call NetworkController.Initialise"); }
		finally { NetworkController.onNetworkConnectionChanged -= listener; }
		// Whatever IsConnected reports, Initialise hands the same value to listeners; forwarded
		// starting as null shows that the event was actually raised.
		Assert.Equal(NetworkController.controller.IsConnected(), forwarded);
	}

	[Fact]
	public void WebViewLoadsALocalPageThenReportsItLoadedAndLogsAFailure()
	{
		// Port 0 makes the system pick a free loopback port; the probe is stopped so HttpListener
		// can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// Serves a single request with the 17-byte page "<html>help</html>", which the web view
		// later logs as 17 characters.
		server.BeginGetContext(result =>
		{
			HttpListenerContext context = server.EndGetContext(result);
			byte[] page = Encoding.UTF8.GetBytes("<html>help</html>");
			context.Response.OutputStream.Write(page, 0, page.Length);
			context.Response.Close();
		}, null);

		using Game game = new Game().Do("wait 0.1", "call WebViewController.LoadURL http://127.0.0.1:" + port + "/help");
		// Loading is asynchronous: it is not done right after LoadURL but is done 0.1 seconds
		// later.
		Assert.False(WebViewController.controller.isLoadingDone());
		game.Do("wait 0.1", "call WebViewController.Show");
		Assert.True(WebViewController.controller.isLoadingDone());
		Assert.Contains("[WebView] shown: 17 characters", game.Log);
		// With the server stopped, loading another path fails and the logged error names the host
		// and port.
		server.Stop();
		game.Do("call WebViewController.LoadURL http://127.0.0.1:" + port + "/gone", "wait 0.1");
		Assert.Contains("(127.0.0.1:" + port + ")", game.Log);
	}

	[Fact]
	public void AdsTrackingPushAnalyticsAndRecordingReportWhatTheyAreSent()
	{
		using Game game = new Game().Do("wait 0.1", "call HeyzapController.showMediationTestSuite", "pause true", "pause false",
			"call UnityAnalyticsController.transactEvent gold_large 2.99 USD receipt null", "call EverplayController.startRecording");
		Assert.Contains("[Heyzap] mediation test suite shown", game.Log);
		// Splitting on the marker and subtracting one counts its occurrences; two MeasureSession
		// lines are expected.
		Assert.Equal(2, game.Log.Split("[MAT] MeasureSession").Length - 1);
		Assert.Contains("[OneSignal] Init", game.Log);
		Assert.Contains("[UnityAnalytics] Transaction gold_large 2.99 USD", game.Log);
		// startRecording was called, yet nothing tagged Everyplay reaches the log.
		Assert.DoesNotContain("[Everyplay]", game.Log);
	}
}
