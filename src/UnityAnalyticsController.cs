/*
 * Starts Unity Analytics once from the persistent singleton's Awake, then forwards custom events
 * and purchase transactions to it.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections;
using System.Collections.Generic;

public class UnityAnalyticsController : MonoBehaviour {

	public static UnityAnalyticsController controller;

	public UnityAnalyticsController(){}

	private void Awake(){

		if(controller == null){
			DontDestroyOnLoad(gameObject);
			controller = this;
			Debug.Log ("Unity Analystics YOUR_UNITY_ANALYTICS_PROJECT_ID");
			UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_PROJECT_ID");
		}else if(controller != this){
			Destroy (this.gameObject);
		}

	}

	public void sendEvent(string customEventName, IDictionary<string,object> eventData){
		
		UnityAnalytics.CustomEvent(customEventName, eventData);
	}


	public void transactEvent(string productId,  float price,  string currency,  string receipt,  string signature){

		decimal _price;
		// The float goes through its string form into a decimal, for example 0.99f becomes "0.99"
		// and then 0.99m; if parsing fails, _price stays 0 and the transaction is sent with a zero
		// price.
		decimal.TryParse (price.ToString(), out _price);

		UnityAnalytics.Transaction(productId,_price,currency,receipt,signature);
	}
}
