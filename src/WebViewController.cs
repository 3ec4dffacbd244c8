/*
 * Holds one persistent, full-screen web view, loads URLs into it and records when a page has
 * finished loading. The singleton check runs in Start, so LoadURL and Show work only after Start
 * has assigned webview on the instance that became controller.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class WebViewController : MonoBehaviour {

	private WebView 	webview;

	public static WebViewController controller;

	private bool isLoaded = false;

	public WebViewController(){}

	void Start () {


		if(controller == null){

			DontDestroyOnLoad(gameObject);

			webview =	GetComponent<WebView>();

			webview.Frame	= new Rect(0.0f, 0.0f, Screen.width, Screen.height);

			controller = this;

		}else if(controller != this){
			
			Destroy (this.gameObject);
		}

	}

	void OnEnable ()
	{
		// These events are static, so the handlers receive load results from any WebView; removal
		// in OnDisable keeps them paired.
		WebView.DidFailLoadWithErrorEvent 	+= 	WebViewFailedLoad;
		WebView.DidFinishLoadEvent 			+=	WebFinishLoadEvent;
	}
	
	void OnDisable ()
	{
		WebView.DidFailLoadWithErrorEvent 	-= 	WebViewFailedLoad;
		WebView.DidFinishLoadEvent 			-=	WebFinishLoadEvent;
	}

	//Load url
	public void LoadURL(string URL){
		webview.LoadRequest(URL);
	}

	public void WebViewFailedLoad (WebView webview, string error){
		Debug.Log (error);
	}

	public void WebFinishLoadEvent (WebView webview)
	{
		Debug.Log ("Shwoing Web View");

		// Stays true after the first finished load, because nothing here sets it back to false.
		isLoaded = true;

	}

	public bool isLoadingDone(){

		return(isLoaded);
	}

	public void Show(){
		webview.Show ();
	}


}
