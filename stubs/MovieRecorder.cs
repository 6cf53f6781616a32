// Stand-in for the screen-recorder plugin: no recording is made. It counts as recording from its start
// until StopRecording, and prints what it is asked.
using System;
using UnityEngine;

public class MovieRecorder : MonoBehaviour
{
	bool recording, finished;

	void Start() { recording = true; }

	public void StopRecording()
	{
		if (!recording) return;
		recording = false;
		finished = true;
		Console.WriteLine("[Recorder] recording stopped");
	}

	public bool IsRecordingFinished() { return finished; }

	public void ShowSharingModal() { Console.WriteLine("[Recorder] sharing the recording"); }
}
