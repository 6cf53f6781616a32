// The host: plays the engine's part for the game's scripts. It registers the scenes, loads Title, then reads
// commands from standard input, one or more a line separated by ';':
//   tap NAME            tap the active object of that name (a button, a stage button, the intro...)
//   press NAME FRAMES   hold the pointer on an object for some frames (the time buttons)
//   hold KEY FRAMES     hold a key (Z, X, C, R, Escape) for some frames, then release it
//   touch FINGERS       touch the screen with some fingers for one frame
//   drag NAME DX DY FRAMES  drag the pointer by DX, DY pixels from the screen's centre, pressed on an object
//                       (CameraDrag in a stage, MenuBackground on the menu) or on nothing (-)
//   run FRAMES          run frames with no input
//   quit
// After each command it prints the scene, the player, a camera that can be dragged, the time status, a lift
// that moves with time, the gauge, and the result or the open stage window.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		int prefs = Array.IndexOf(args, "--prefs");
		if (prefs >= 0 && prefs + 1 < args.Length) PlayerPrefs.Folder = args[prefs + 1];
		Host.Reset();
		int language = Array.IndexOf(args, "--language");
		SystemLanguage systemLanguage;
		if (language >= 0 && language + 1 < args.Length && Enum.TryParse(args[language + 1], true, out systemLanguage)) Application.systemLanguage = systemLanguage;
		Scenes.RegisterAll();
		Host.LoadScene("Title");
		Report("start");

		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			foreach (string command in line.Split(';').Select(c => c.Trim()).Where(c => c.Length > 0))
			{
				if (command == "quit") return 0;
				Console.WriteLine("> " + command);
				Report(Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
			}
		}
		return 0;
	}

	static string Run(string[] words)
	{
		int n = words.Length > 1 ? ParseInt(words[words.Length - 1]) : 1;
		switch (words[0])
		{
		case "tap":
			return Host.Tap(words[1]) ? "ok" : "no object named " + words[1];
		case "press":
			return Host.Hold(words[1], n) ? "ok" : "no object named " + words[1];
		case "hold":
			KeyCode key;
			if (!Enum.TryParse(words[1], true, out key)) return "unknown key " + words[1];
			Host.SetKey(key, true);
			Host.RunFrames(n);
			Host.SetKey(key, false);
			Host.Frame();
			return "ok";
		case "touch":
			Host.SetTouchCount(n);
			Host.Frame();
			Host.SetTouchCount(0);
			Host.Frame();
			return "ok";
		case "drag":
			Vector3 from = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			GameObject target = words[1] == "-" ? null : Host.FindTarget(words[1]);
			if (target == null && words[1] != "-") return "no object named " + words[1];
			Host.Drag(target, from, from + new Vector3(ParseInt(words[2]), ParseInt(words[3]), 0), n);
			return "ok";
		case "run":
			Host.RunFrames(n);
			return "ok";
		default:
			return "unknown command " + words[0];
		}
	}

	static int ParseInt(string word)
	{
		int value;
		return int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 1;
	}

	static void Report(string result)
	{
		string state = "[" + Application.loadedLevelName + "] " + result;
		GameObject player = GameObject.Find("Player");
		if (player != null) state += ", player at " + player.transform.position;
		if (Camera.main != null && Camera.main.GetComponent<Rigidbody2D>() != null) state += ", camera at x " + Camera.main.transform.position.x.ToString("F2", CultureInfo.InvariantCulture);
		if (GameObject.Find("GameManager") != null)
		{
			state += ", time " + TimelineManager.Instance.GetStatus();
			GameObject lift = GameObject.Find("Elevator");
			if (lift != null) state += ", lift at y " + lift.transform.position.y.ToString("F2", CultureInfo.InvariantCulture);
			GameManager gm = GameManager.Instance;
			if (gm.IsStageCleared()) state += ", CLEARED";
			if (gm.IsGameOvered()) state += ", GAME OVER";
			if (gm.IsPausing()) state += ", paused";
		}
		GameObject canvas = GameObject.Find("UICanvas");
		UITimeGauge gauge = canvas != null ? canvas.GetComponent<UITimeGauge>() : null;
		if (gauge != null) state += ", gauge " + gauge.GetCurrentTime().ToString("F2", CultureInfo.InvariantCulture);
		Transform board = canvas != null ? canvas.transform.Find("StageClear/Base") : null;
		if (board != null && GameManager.Instance.IsStageCleared())
		{
			int stars = Enumerable.Range(1, 3).Count(i => board.Find("Star" + i).GetComponent<Image>().color.a > 0.5f);
			state += ", score " + board.Find("Score").GetComponent<Text>().text + ", stars " + stars + (board.Find("NewRecord").gameObject.activeSelf ? ", NEW RECORD" : "");
		}
		UIStageSelectWindow window = UnityEngine.Object.FindObjectOfType(typeof(UIStageSelectWindow)) as UIStageSelectWindow;
		if (window != null && window.IsWindowActive()) state += ", window " + window.transform.Find("Title").GetComponent<Text>().text + " score " + window.transform.Find("Score").GetComponent<Text>().text;
		Console.WriteLine(state);
	}
}
