/*
 * Runs the tutorial as a series of steps marked by the bScreen1 to bScreen7 flags. Start disables
 * the touch controls and hides the text, then fades a welcome message in and out; the end of that
 * animation opens step 2. Update acts only on the first flag set, in order 2 to 7. Each step waits
 * for a touch on the control just enabled, hides its prompt, sets the next flag and schedules the
 * next prompt 4 seconds later: move stick, aim zone, fire zone, then an enemy spawn.
 * EnemyTutHealth calls TutorialSuccess and PlayerTutHealth calls TutorialFailed; these set flag 6
 * or 7, and the next click loads the end scene or restarts the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialController : MonoBehaviour {

	[SerializeField]
	private TouchController		touchControllerRef;

	[SerializeField]
	private GameObject			messageBox;
	
	[SerializeField]
	private Text				textMessage;
	
	[SerializeField]
	private Text				messageInBox;

	[SerializeField]
	private GameObject			leftScreenRef;
	
	[SerializeField]
	private GameObject			rightScreenRef;
	
	[SerializeField]
	private RootPoint			enemyRootPoint;
	
	[SerializeField]
	private GameObject			enemyPrefab;
	
	[SerializeField]
	private GameObject			playerRef;
	
	private bool				bScreen1 = true;
	private bool				bScreen2 = false;
	private bool				bScreen3 = false;
	private bool				bScreen4 = false;
	private bool				bScreen5 = false;
	private bool				bScreen6 = false;
	private bool				bScreen7 = false;

	private SpawnPoint[]		enemySpawnPoint;

	void Start() {

		SoundManager.Instance.PlayBackgroundMusic (EGameMusic.SOUND_MUSIC_TUTORIAL);

		if (touchControllerRef == null) {
			Debug.Log("Touch is NULL");
		} else {
			// Every control starts disabled, and each one is enabled only when its step is
			// introduced.
			touchControllerRef.GetStick((int)EControlType.STICK_LEFT).Disable();
			touchControllerRef.GetZone((int)EControlType.ZONE_AIM).Disable();
			touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).Disable();
			touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).DisableGUI();
		}
		
		if (messageBox == null) {
			Debug.Log("Message is NULL");
		} else {
			messageBox.SetActive(false);
			messageInBox.text = string.Empty;
		}
		
		if (textMessage == null) {
			Debug.Log("Text is NULL");
		} else {
			textMessage.text = string.Empty;
			// A zero-length fade makes the text transparent at once, so the welcome sequence fades
			// it in from invisible.
			textMessage.DOFade (0, 0);
		}
		
		if (enemyRootPoint == null) {
			Debug.Log("Enemy Root is NULL");
		} else {
			enemySpawnPoint = enemyRootPoint.spawnPoints;
		}
		
		if (playerRef == null) {
			Debug.Log("Player is NULL");
		}
		
		StartTutorialMode();
	}

	void StartTutorialMode() {

		if (bScreen1) {
			SetTextAndShow("Welcome To Tutorial Mode", 1.0f);
		}
	}

	void SetTextAndShow(string _str, float _time) {
		textMessage.text = _str;
		
		// Timeline for _time 1: a 1.5-second wait, a fade-in ending at 2.5 seconds, and a fade-out
		// inserted at 5 seconds and ending at 6 seconds. Completion then moves to step 2 and shows
		// the left-screen prompt.
		Sequence _sequence = DOTween.Sequence();
		_sequence.PrependInterval (1.5f);	
		_sequence.Append (textMessage.DOFade (1, _time)).SetEase (Ease.OutSine);
		_sequence.Insert (5, textMessage.DOFade (0, _time)).SetEase (Ease.OutSine);
		_sequence.OnComplete (() => {
			bScreen1 = false; 
			bScreen2 = true;
			ShowLeftScreen();
		} );
	}

	void ShowLeftScreen() {
		leftScreenRef.SetActive(true);
		messageBox.SetActive(true);
		messageInBox.text = "Touch the Left Side of the\nScreen to move the Avatar";
		touchControllerRef.GetStick((int)EControlType.STICK_LEFT).Enable();
	}

	void ShowRightScreen() {
		rightScreenRef.SetActive(true);
		messageBox.SetActive(true);
		messageInBox.text = "Touch the Right Side of the Screen\nto Aim and Rotate the Avatar";
		touchControllerRef.GetZone((int)EControlType.ZONE_AIM).Enable();
	}

	void ShowFireStick() {
		messageBox.SetActive(true);
		messageInBox.text = "Press the FireStick To Shoot";
		touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).Enable();
		touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).EnableGUI();
	}

	void SpawnEnemy() {
		messageBox.SetActive(true);
		messageInBox.text = "Press Fire and Kill the Enemy";

		// The int overload excludes the max, so the index runs from 0 to Length - 1 over the spawn
		// points taken from enemyRootPoint.
		int _randomIndex = Random.Range(0, enemySpawnPoint.Length);

		GameObject _enemy = Instantiate (enemyPrefab, enemySpawnPoint [_randomIndex].transform.position, Quaternion.identity) as GameObject;
		_enemy.transform.LookAt(playerRef.transform.position);

	}

	public void TutorialSuccess() {

		// These two writes clear the show-tutorial flag and set the saved gold total to exactly
		// 100.
		PlayerPrefsPlus.Instance.SetBool (EKeys.KEY_SHOW_TUTORIAL.ToString (), false);
		PlayerPrefsPlus.Instance.SetInt (EKeys.KEY_TOTAL_GOLDCOIN.ToString (), 100);

		// Update checks bScreen5 before bScreen6, so the tap-to-continue step takes effect only
		// once bScreen5 is false.
		bScreen6 = true;

		textMessage.text = "Tutorial Completed Successfully";
		textMessage.DOFade (1, 1.0f);

		messageBox.SetActive(true);
		messageInBox.text = "Tap To Continue";
	}

	public void TutorialFailed() {

		// Flags 5 and 6 are cleared so that Update's chain reaches bScreen7.
		bScreen5 = false;
		bScreen6 = false;

		bScreen7 = true;
		textMessage.text = "Tutorial Failed";
		textMessage.DOFade (1, 1.0f);

		messageBox.SetActive(true);
		messageInBox.text = "Tap To Continue";
	
	}

	void Update() {

		// Only the first true flag in this else-if chain is handled each frame; each step clears
		// its own flag before setting the next.
		if (bScreen2) {
			// A press counts only when a mouse or touch press and the stick's own JustPressed
			// happen in the same frame, and only while the left-screen hint is still showing.
			if (Input.GetMouseButtonDown(0)) {
				if(leftScreenRef.activeSelf) {
					if(touchControllerRef.GetStick((int)EControlType.STICK_LEFT).JustPressed()) {
						leftScreenRef.SetActive(false);
						messageBox.SetActive(false);
						
						bScreen2 = false;
						bScreen3 = true;
						Invoke("ShowRightScreen", 4.0f);
					}
				}
			}
		} else if (bScreen3) {
			if (Input.GetMouseButtonDown(0)) {
				if(rightScreenRef.activeSelf) {
					if(touchControllerRef.GetZone((int)EControlType.ZONE_AIM).JustUniPressed()) {
						rightScreenRef.SetActive(false);
						messageBox.SetActive(false);
						
						bScreen3 = false;
						bScreen4 = true;
						Invoke("ShowFireStick", 4.0f);
					}
				}
			}
		} else if (bScreen4) {
			// The message box becomes active only when ShowFireStick runs 4 seconds after the aim
			// step, so fire presses before then are ignored.
			if (messageBox.activeSelf) {
				if(touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).JustUniPressed()) {
					messageBox.SetActive(false);
					
					bScreen4 = false;
					bScreen5 = true;
					Invoke("SpawnEnemy", 4.0f);
				}
			}
		} else if (bScreen5) {
			// This step waits for SpawnEnemy's prompt; the first fire press after that hides it
			// and ends step 5.
			if (messageBox.activeSelf) {
				if(touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).JustUniPressed()) {
					messageBox.SetActive(false);
					bScreen5 = false;
				}
			}
		} else if (bScreen6) {
			if (Input.GetMouseButtonDown (0)) {

				UnityAnalyticsController.controller.sendEvent("Tutorial Mode Completed", null);
				FlurryAnalyticsController.controller.sendEvent("Tutorial Mode Completed", null);
				
				// Clearing the flag keeps the analytics events from being sent again on later
				// clicks.
				bScreen6 = false;
				Fader.Instance.FadeAndLoad (EScenes.SCENE_TUTORIAL_END, showLoading: false);
			}
		} else if (bScreen7) {


			if (Input.GetMouseButtonDown (0)) {

				bScreen7 = false;
				// Reloads the tutorial start scene, this time with a loading screen.
				Fader.Instance.FadeAndLoad (EScenes.SCENE_TUTORIAL_START, showLoading: true);
			
			}
		}
	}

}
