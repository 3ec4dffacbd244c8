/*
 * Plays a full-screen movie named by fileName after startDelay seconds and waits endDelay seconds
 * more. It then clears the show-video preference and loads the scene whose build index equals the
 * int value of loadSceneAfterVideo.
 */
using UnityEngine;
using System.Collections;

public class VideoPlayer : MonoBehaviour {

	[SerializeField]
	private string 		fileName = string.Empty;

	[SerializeField]
	private float 		startDelay;

	[SerializeField]
	private float 		endDelay;

	[SerializeField]
	private EScenes		loadSceneAfterVideo;

	void Start () {
		if(string.IsNullOrEmpty (fileName)) {
			Debug.Log("File Path is NULL");
		} else {
			StartCoroutine(PlayVideo(fileName));
		}
	}

	IEnumerator PlayVideo(string _path) {
		
		yield return new WaitForSeconds(startDelay);
		
		// CancelOnInput lets a touch end the movie early.
		Handheld.PlayFullScreenMovie(fileName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		
		yield return new WaitForSeconds(endDelay);

		PlayerPrefsPlus.Instance.SetBool (EKeys.KEY_SHOW_VIDEO.ToString (), false);
		// The enum is cast to int and used as a build index, so its values must match the build
		// scene order.
		Application.LoadLevel((int) loadSceneAfterVideo);
	}

}
