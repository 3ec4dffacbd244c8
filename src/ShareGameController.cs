/*
 * Opens the native social sharing sheet for a message and URL through a persistent singleton
 * component.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class ShareGameController : MonoBehaviour {

	public static ShareGameController controller;

	public ShareGameController(){}

	private void Awake(){

		if(controller == null){
			DontDestroyOnLoad(gameObject);
			controller = this;
		}else if(controller != this){
			Destroy (this.gameObject);
		}
	}



	public void shareURL(string message,string url){
		
		// Anchors the share popover at the last touch, so this must run before the share call
		// opens it.
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();


		NPBinding.Sharing.ShareURLOnSocialNetwork(message, url, null);
	}
}
