using UnityEngine;

/// <summary>
/// Switches the level's canvases: the controls with the HUD, pause, win and lose. Pausing stops
/// game time; leaving the pause resumes it.
/// </summary>
public class ScreenHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject canvasControlsAndHud;
	[SerializeField]
	private GameObject canvasPause;
	[SerializeField]
	private GameObject canvasWin;
	[SerializeField]
	private GameObject canvasLose;

	void Start()
	{
		if( canvasControlsAndHud == null || canvasPause == null || canvasWin == null || canvasLose == null )
		{
			Debug.Log( "Canvas is NULL" );
		}
		else
		{
			// Nothing shows during the cinematic; StartLevel brings the controls and the HUD.
			ShowNoHud();
		}
	}

	void SetCanvases( bool _controls, bool _pause, bool _win, bool _lose )
	{
		canvasControlsAndHud.SetActive( _controls );
		canvasPause.SetActive( _pause );
		canvasWin.SetActive( _win );
		canvasLose.SetActive( _lose );
	}

	public void ShowGameControlsAndHud()
	{
		SetCanvases( true, false, false, false );
	}

	public void ShowNoHud()
	{
		SetCanvases( false, false, false, false );
	}

	public void Show( EResult _result )
	{
		SetCanvases( false, false, _result == EResult.CANVAS_WIN, _result == EResult.CANVAS_LOSE );
	}

	public void ShowPause()
	{
		SetCanvases( false, true, false, false );
		Time.timeScale = 0.0f;
	}

	public void ExitPause()
	{
		GameManager.Instance.ResumeGame();
		ShowGameControlsAndHud();
	}
}
