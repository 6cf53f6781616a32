// Stand-in for the Google Play Games plugin (sign-in and achievements): no server. Once activated it is the
// Social platform; sign-in succeeds, reported progress is kept and listed by ShowAchievementsUI.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		readonly SortedDictionary<string, double> progress = new SortedDictionary<string, double>();
		bool signedIn;

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Console.WriteLine("[PlayGames] signed in");
			callback(true);
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			progress[achievementID] = value;
			Console.WriteLine("[PlayGames] progress " + achievementID + " " + value);
			callback(signedIn);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[PlayGames] achievements: " + (progress.Count == 0 ? "none" : string.Join(", ", progress.Keys)));
		}
	}
}
