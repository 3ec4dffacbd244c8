/*
 * Runs the splash screen. Start keeps the screen awake, registers itself with the in-app manager
 * and starts a coroutine that shows loading text with the tap prompt hidden. ActiveTapObj switches
 * to tap-to-continue after a delay. A tap then sends analytics events, plays the click sound and
 * fades to the tutorial or the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using AssemblyCSharp;

public class SplashController : MonoBehaviour {

    [SerializeField] GameObject tapObj;
    [SerializeField] Text textMessage;

    [HideInInspector]
    public IEnumerator coroutine;
    // Use this for initialization


    void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        InAppManager.Instance.SplashControllerRef = this;
        if(InAppManager.Instance.SplashControllerRef == null)
        {
            Debug.Log("Splash Controller is NULL");
        }
        if (tapObj == null)
        {
            Debug.Log("TapObject is NULL");
        }
        else
        {
            coroutine = ActiveTapObj(false, 0.0f);
            StartCoroutine(coroutine);
        }
	}

    public IEnumerator ActiveTapObj(bool _val, float _delay)
    {
        // After _delay seconds, true shows the tap object with the continue text and false hides
        // it with the loading text.
        yield return new WaitForSeconds(_delay);
        if (_val)
        {
            textMessage.text = ScriptLocalization.Get("taptocontinue");
        }
        else
        {
            textMessage.text = ScriptLocalization.Get("loading");
        }
        tapObj.SetActive(_val);
    }


    public void TapToContinueClicked()
    {

        UnityAnalyticsController.controller.sendEvent("Tap to Continue Clicked", null);
        
        FlurryAnalyticsController.controller.sendEvent("Tap to Continue Clicked", null);
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound( EGameSfx.SOUND_SFX_CLICK, 1.0f);

        // The saved tutorial flag decides between the tutorial and the menu.
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()))
        {
            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_TUTORIAL, true);
        }
        else
        {
            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_MENU, false);
        }

    }
}
