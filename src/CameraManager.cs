using UnityEngine;

/// <summary>
/// Holds one camera object per ECamMode, in enum order, and keeps only the current mode's on.
/// </summary>
public class CameraManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] cameras;
	private ECamMode _currMode;

	void Awake()
	{
		if( cameras.Length <= 0 )
		{
			Debug.Log( "Cameras is NULL" );
		}
	}

	public ECamMode CameraMode
	{
		get
		{
			return _currMode;
		}
		set
		{
			_currMode = value;
			for( int i = 0; i < cameras.Length; i++ )
			{
				cameras[i].SetActive( i == (int)_currMode );
			}
		}
	}
}
