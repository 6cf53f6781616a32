// Each test starts from a clean engine and clean game singletons, with its own PlayerPrefs folder, and
// captures what the stand-ins print.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		PlayerPrefs.Folder = prefs;
		Restart();
	}

	/// <summary>A new start of the game: the engine and the game's static state are cleared, saved data stays.</summary>
	protected static void Restart()
	{
		Host.Reset();
		Assembly game = typeof(GameManager).Assembly;
		foreach (Type t in game.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingletonBase<>)))
		{
			t.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
		typeof(TAAdMobManager).GetField("bannerView", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(UIHintPanelText).GetField("languageMgr", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(HintImage).GetField("player", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		UIStageSelectWindow.newStageOpened = UIStageSelectWindow.newStageHasOpened = UIStageSelectWindow.isUnlocked = false;
		UIHintPanel.isHintUsed = UIAnimationController.isShowingHintInStage = false;
		Scenes.RegisterAll();
	}

	protected string Output { get { return output.ToString(); } }

	protected static GameObject Obj(string name) { return Host.FindTarget(name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static T Field<T>(object target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new ArgumentException(name);
	}

	/// <summary>Starts at the title, then loads a stage as the stage window's Start does, with or without the intro.</summary>
	protected static void LoadStage(int stage, bool intro = false)
	{
		Host.LoadScene("Title");
		StageManager.Instance.SetStage(stage);
		if (intro) FadeManager.Instance.SetShowStage();
		Host.LoadScene(StageManager.Instance.GetCurrentStageSceneName());
	}

	/// <summary>Runs the frames a faded scene change takes: out, load, and back in.</summary>
	protected static void RunFade() { Host.RunFrames(80); }

	protected static void Key(KeyCode key, int frames)
	{
		Host.SetKey(key, true);
		Host.RunFrames(frames);
		Host.SetKey(key, false);
		Host.Frame();
	}

	public void Dispose()
	{
		string errors = string.Join("\n", Host.Errors);
		Host.Reset();
		Console.SetOut(console);
		if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
		Assert.True(errors.Length == 0, "messages threw: " + errors);
	}
}
