/*
 * Forwards custom analytics events to the Flurry SDK through a single persistent component; the
 * first instance becomes controller and later copies destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalyticsController : MonoBehaviour {

	public static FlurryAnalyticsController controller;

	public FlurryAnalyticsController(){}

	private void Awake(){

		if(controller == null){
			DontDestroyOnLoad(gameObject);
			controller = this;
		}else if(controller != this){
			Destroy (this.gameObject);
		}
	}


	public void sendEvent(string customEventName, Dictionary<string, string> eventData){

		FlurryAnalytics.Instance().LogEvent(customEventName, eventData, false);
	}

}
