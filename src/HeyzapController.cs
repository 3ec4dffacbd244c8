using UnityEngine;
using Heyzap;

public class HeyzapController : MonoBehaviour {

	/// <summary>
	/// Receives the gold amount granted after a fully watched rewarded video.
	/// </summary>
	public delegate void FreeGoldReward(int num);
	public static FreeGoldReward onFreeGoldReward;
	
	public static HeyzapController controller;

	// Use this for initialization
	void Awake(){

		// Only the first instance starts the SDK and registers listeners; later copies are
		// destroyed.
		if(controller == null){
			
			DontDestroyOnLoad(gameObject);
			controller = this;
			
			HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
			
			// Set default Ad behavior
			HZInterstitialAd.AdDisplayListener interstitialListener = delegate(string adState, string adTag) {
				if (adState.Equals("show")) {
					// Ad was displayed

				}
				if (adState.Equals("hide")) {
					
				}
				if (adState.Equals("click")) {
					// Ad was clicked on
				}
				if (adState.Equals("failed")) {
					// Ad failed to show
				}
				if (adState.Equals("available")) {
					// There's an ad available
				}
				if (adState.Equals("fetch_failed")) {
					// Ad failed to load
					
				}
				// Ad audio pauses the game music and its end resumes it, so both always pair up.
				if (adState.Equals("audio_starting")) {
					Debug.Log("Pause Audio");
					// Ad started playing audio - mute & pause your game
					SoundManager.Instance.PauseBackgroundMusic();
					
				}
				if (adState.Equals("audio_finished")) {
					Debug.Log("Resume Audio");
					// Ad finished playing audio - un-mute & resume your game
					SoundManager.Instance.ResumeBackgroundMusic();
				}
			};
			
			HZInterstitialAd.SetDisplayListener( interstitialListener );
			
			HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate ( string adState, string adTag ) {
				// Grant 150 gold, then fetch the next video so another Show has one ready.
				if ( adState.Equals( "incentivized_result_complete" ) ) {
					// The user has watched the entire video and should be given a reward.
					if(onFreeGoldReward != null){
						onFreeGoldReward(150);
					}
					HZIncentivizedAd.Fetch();
				}
				// No reward, but still refetch so the next rewarded video can load.
				if( adState.Equals("incentivized_result_incomplete") ) {
					// The user did not watch the complete video and should not be given a reward.
					
					HZIncentivizedAd.Fetch();
				}
				if ( adState.Equals( "audio_starting" ) ) {
					// Ad started playing audio - mute & pause your game
					SoundManager.Instance.PauseBackgroundMusic();
				}
				if ( adState.Equals( "audio_finished" ) ) {
					// Ad finished playing audio - un-mute & resume your game
					SoundManager.Instance.ResumeBackgroundMusic();
				}
			};
			
			HZIncentivizedAd.SetDisplayListener( incentivizedListener );

			// Fetch
			HZIncentivizedAd.Fetch();

			
		}else if(controller != this){
			Destroy (this.gameObject);
		}
		
	}
	
	// Test mediation properties of your app.
	public void showMediationTestSuite() {
		HeyzapAds.ShowMediationTestSuite();
	}
	
	//Display interstital ad
	public void displayInterstitalAd(){
		HZInterstitialAd.Show();
	}
	
	//Display rewarded video
	public void displayRewardedVideo() {
		HZIncentivizedAd.Show();
	} 
}
