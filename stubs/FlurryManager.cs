// Stand-in for the Flurry analytics plugin: no server; it prints each event.
using System;

public static class FlurryManager
{
	public static void logEvent(string eventName) { Console.WriteLine("[Flurry] " + eventName); }
}
