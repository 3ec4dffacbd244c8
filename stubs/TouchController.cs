// Stand-in for the touch controls (TouchController with its sticks and zones): a press that the
// host makes counts during the next frame only, and only on an enabled control.
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public TouchStick[] sticks = new TouchStick[0];
	public TouchZone[] touchZones = new TouchZone[0];

	public TouchStick GetStick(int id) { return sticks[id]; }
	public TouchZone GetZone(int id) { return touchZones[id]; }
}

[System.Serializable]
public class TouchControl
{
	public string name;
	public bool enabled = true;
	[System.NonSerialized] int pressedFrame = -1;

	public void Enable() { enabled = true; }
	public void Disable() { enabled = false; }

	/// <summary>The host's finger: the control counts as just pressed during the next frame.</summary>
	public void Press() { pressedFrame = Time.frameCount + 1; }
	protected bool Pressed() { return enabled && pressedFrame == Time.frameCount; }
}

[System.Serializable]
public class TouchStick : TouchControl
{
	public bool JustPressed() { return Pressed(); }
}

[System.Serializable]
public class TouchZone : TouchControl
{
	// Showing or hiding the zone's graphic: nothing is drawn here.
	public void EnableGUI() { }
	public void DisableGUI() { }
	public bool JustUniPressed() { return Pressed(); }
}
