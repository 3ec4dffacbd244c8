/*
 * Starts the MAT tracking SDK once, from the persistent singleton's Awake, and measures a session
 * then and again each time the app resumes.
 */
using UnityEngine;
using MATSDK;

public class MobileAppTrackingController : MonoBehaviour {

	public static MobileAppTrackingController controller;

	public string appID = string.Empty;
	public string conversionKey = string.Empty;

	public MobileAppTrackingController(){}

	private void Awake(){

		if(controller == null){
			DontDestroyOnLoad(gameObject);
			controller = this;
			Debug.Log("MAT " + appID);
			setUp();
		}else if(controller != this){
			Destroy (this.gameObject);
		}
	}

	private void setUp(){

		// appID and conversionKey are serialized fields, so their Inspector values are already set
		// when Awake reaches this call.
		MATBinding.Init(appID, conversionKey);
		MATBinding.MeasureSession();
	}

	private void OnApplicationPause(bool pauseStatus){
		
		// pauseStatus is false when the app returns to the foreground, so resuming triggers
		// another session measurement.
		if(!pauseStatus){
			MATBinding.MeasureSession();
		}
	}
}
