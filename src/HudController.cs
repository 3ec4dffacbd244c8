/*
 * HUD for a countdown timer and a fading text line. StartTimer runs a per-second coroutine that
 * writes formatted time to the timer text. FadeInDreamText chains tweens and a delayed Invoke that
 * end by asking the game controller to spawn all objects. FadeInCustomText runs the same fade
 * pattern faster and spawns nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class HudController : MonoBehaviour 
{

	//Time in minutes and seconds
	[SerializeField]
	private Text textTimer;
	
	[SerializeField]
	private Text textDream;
	private GameController gameControllerRef;

	[HideInInspector]
	public bool isTimerRunning;
	void Start () 
	{
		gameControllerRef = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

		if(gameControllerRef == null)
		{
			Debug.Log("GameController is NULL");
		}

		if(textTimer == null)
		{
			Debug.Log("Timer is NULL");
		}
	}

	public void StartTimer(int _time)
	{
		// The flag is set inside the coroutine, so a second call while a countdown runs is ignored
		// rather than starting a parallel timer.
		if(!isTimerRunning)
		{
			StartCoroutine (UpdateTimer (_time));
		}
	}

	IEnumerator UpdateTimer(int _seconds)
	{
		isTimerRunning = true;
		int _timeCount = _seconds;
		textTimer.gameObject.SetActive(true);
		textTimer.text = DateTimeHelper.getFormattedTimeFromSecond(_timeCount);
		// The starting value stays up for one second before the first decrement. For 3 the display
		// reads 3, 2, 1, 0 at one-second steps, and the loop ends at 0 without waiting again.
		yield return new WaitForSeconds(1);
		while(_timeCount > 0)
		{
			_timeCount --;
			textTimer.text = DateTimeHelper.getFormattedTimeFromSecond(_timeCount);
			if(_timeCount > 0)
				yield return new WaitForSeconds(1);
		}

		isTimerRunning = false;
	}

	public void FadeInDreamText()
	{
		// The label is the localized "dream" word plus the saved current dream number, which
		// GetInt reads as 0 when the key is unset.
		textDream.text = I2.Loc.ScriptLocalization.Get("dream") + " " + PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_CURRENT_DREAM.ToString()).ToString();
		// The sequence is a 1s delay and a 1s fade-in, then 2s on screen via Invoke by method
		// name, then the 1s fade-out that triggers spawning.
		textDream.DOFade(1.0f, 1.0f).SetDelay(1.0f).SetEase(Ease.InOutSine).OnComplete(() => {
			Invoke("FadeOutDreamText", 2.0f);
		});
	}

	void FadeOutDreamText()
	{
		textDream.DOFade(0.0f, 1.0f).SetEase(Ease.InOutSine).OnComplete(() => {
			gameControllerRef.SpawnAllObjects();
		});
	}
	public void FadeInCustomText(string _str)
	{
		textDream.text = _str;
		textDream.DOFade(1.0f, 0.5f).SetEase(Ease.InOutSine).OnComplete(() => {
			Invoke("FadeOutCustomText", 2.0f);
		});
	}
	
	void FadeOutCustomText()
	{
		textDream.DOFade(0.0f, 0.5f).SetEase(Ease.InOutSine).OnComplete(() => {
		});
	}

	void OnDestroy()
	{
		// Stops a pending delayed fade-out and a running countdown once this HUD is gone.
		CancelInvoke();
		StopAllCoroutines();
	}
}
