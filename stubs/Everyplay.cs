// Stand-in for the Everyplay recording SDK: the members the game calls; it records nothing.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();

	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;

	/// <summary>
	/// Answers false on every platform here, and none of the three events above is ever raised.
	/// </summary>
	public static bool IsRecordingSupported() { return false; }
	public static bool IsRecording() { return false; }
	public static bool IsPaused() { return false; }
	public static void StartRecording() { Debug.Log("[Everyplay] recording is not supported here"); }
	public static void StopRecording() { }
	public static void PauseRecording() { }
	public static void ResumeRecording() { }
	public static void PlayLastRecording() { }
	public static void ShowSharingModal() { }
	public static void SetMetadata(Dictionary<string, object> metadata) { }
}
