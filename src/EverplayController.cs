/*
 * Wraps Everplay recording, playback, metadata and sharing calls in one persistent component
 * reached through the static controller field. OnEnable hooks the SDK's ready, started and stopped
 * events and OnDisable unhooks them. When recording becomes ready and enabled, OnReadyForRecording
 * calls setUpRecording. Each guarded wrapper runs its SDK call only when isValidPlatform returns
 * true.
 */
using UnityEngine;
using System.Collections.Generic;

public class EverplayController : MonoBehaviour {

	public static EverplayController controller;

	public EverplayController(){}

	private void Awake(){

		// The first instance to wake becomes controller and survives scene loads; any later copy
		// destroys its whole GameObject, including other components on it.
		if(controller == null){
			DontDestroyOnLoad(gameObject);
			controller = this;
		}else if(controller != this){
			Destroy (this.gameObject);
		}
	}

	public bool isValidPlatform(){

		// Returns false as written, so every call guarded by this check is skipped.
		return false;
	}


	void OnEnable(){

		if(isValidPlatform()){

			// Added here and removed in OnDisable under the same check, so the subscriptions stay
			// paired.
			Everyplay.ReadyForRecording+=OnReadyForRecording;
			Everyplay.RecordingStarted += RecordingStartedDelegate;
			Everyplay.RecordingStopped += RecordingStoppedDelegate;
		}
	}

	void OnDisable(){

		if(isValidPlatform()){

			Everyplay.ReadyForRecording-=OnReadyForRecording;
			Everyplay.RecordingStarted -= RecordingStartedDelegate;
			Everyplay.RecordingStopped -= RecordingStoppedDelegate;
		}
	}

	public void OnReadyForRecording (bool enabled) {
		if(isValidPlatform()){

			if (enabled){
				setUpRecording();
			}
		}
	}

	public void setUpRecording(){}

	public void startRecording(){

		if(isValidPlatform()){

			Debug.Log("AI EveryPlay " + Everyplay.IsRecordingSupported());

			Everyplay.StartRecording();
		}
	}

	public void stopRecording(){

		if(isValidPlatform())
			Everyplay.StopRecording();
	}

	public void setMetadata(Dictionary<string, object> metadata){

		if(isValidPlatform())	
			Everyplay.SetMetadata(metadata);
	}

	public void showSharingModal(){
		if(isValidPlatform())
			Everyplay.ShowSharingModal();
	}

	public void RecordingStartedDelegate () {
		Debug.Log("Recording was started");
	}

	public void RecordingStoppedDelegate () {
		Debug.Log("Recording ended");
	}

	public void playLastRecording(){

		if(isValidPlatform())
			Everyplay.PlayLastRecording();
	}

	public void pauseRecording(){

		if(isValidPlatform())
			Everyplay.PauseRecording();
	}

	public void resumeRecording(){

		if(isValidPlatform())
			Everyplay.ResumeRecording();
	}

	public bool isPaused(){

		return(Everyplay.IsPaused());
	}

	public bool isRecording(){

		return(Everyplay.IsRecording());
	}
}
