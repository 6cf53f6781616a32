// Stand-in for Unity Ads (rewarded video): no ad network. It is ready once initialized, and a shown video is
// reported as watched to the end. It prints what it is asked.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		internal static void Reset() { initialized = false; }

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
			Console.WriteLine("[UnityAds] initialized");
		}

		public static bool isReady() { return initialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[UnityAds] video shown");
			if (options != null && options.resultCallback != null) options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
