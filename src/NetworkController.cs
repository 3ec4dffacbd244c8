/*
 * Relays network connectivity changes from the native plugin to game code through the static
 * onNetworkConnectionChanged delegate, using one persistent singleton instance. Initialise calls
 * the plugin's connectivity setup and IsConnected reads its current state.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NetworkController : MonoBehaviour {

	public delegate void NetworkConnectionChanged(bool _connected);
	public static NetworkConnectionChanged onNetworkConnectionChanged;

	public static NetworkController controller;

	public NetworkController(){}

	private void Awake(){
	
		if(controller == null){
			DontDestroyOnLoad(gameObject);
			controller = this;
		}else if(controller != this){
			Destroy (this.gameObject);
		}
			
    }

	public void Initialise(){
		NPBinding.NetworkConnectivity.Initialise();
	}

	public bool IsConnected(){
		return NPBinding.NetworkConnectivity.IsConnected;
	}

	void OnEnable ()
	{
		// The plugin event is static, so pairing this with the removal in OnDisable stops a
		// disabled or destroyed copy from still being called.
		NetworkConnectivity.NetworkConnectivityChangedEvent += 	NetworkConnectivityChangedEvent;
	}

	void OnDisable ()
	{
		NetworkConnectivity.NetworkConnectivityChangedEvent -= 	NetworkConnectivityChangedEvent;
	}

	void NetworkConnectivityChangedEvent (bool _isConnected)
	{
		Debug.Log("Network Connected : "+_isConnected);

		// Skipped when nothing has subscribed, since invoking a null delegate would throw.
		if (onNetworkConnectionChanged != null)
			onNetworkConnectionChanged(_isConnected);
	}
}
