/*
 * On Start, initialises the OneSignal push SDK with two configured identifiers and registers
 * HandleNotification as the callback for incoming notifications.
 */
using UnityEngine;
using System.Collections.Generic;
		

public class GameThriveController : MonoBehaviour {

	public GameThriveController(){}

	// Use this for initialization
	void Start () {
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID","YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
	}
	
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
	
	}
}
