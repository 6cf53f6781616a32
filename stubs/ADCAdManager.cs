// Stand-in for the AdColony plugin (rewarded video zones): no ad network. A zone is ready once it is added,
// and a shown video is reported as watched to the end. It prints what it is asked.
using System;
using System.Collections.Generic;

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public static class ADCAdManager
{
	static readonly Dictionary<string, ADCVideoZoneType> zones = new Dictionary<string, ADCVideoZoneType>();
	static readonly List<Action<bool, string, int>> resultHandlers = new List<Action<bool, string, int>>();

	internal static void Reset() { zones.Clear(); resultHandlers.Clear(); }

	public static void AddZone(string zoneKey, string zoneId, ADCVideoZoneType zoneType)
	{
		zones[zoneKey] = zoneType;
		Console.WriteLine("[AdColony] zone " + zoneKey + " (" + zoneId + ") added");
	}

	public static bool IsVideoAvailableByZoneKey(string zoneKey) { return zones.ContainsKey(zoneKey); }

	public static void AddOnV4VCResultMethod(Action<bool, string, int> handler) { resultHandlers.Add(handler); }
	public static void RemoveOnV4VCResultMethod(Action<bool, string, int> handler) { resultHandlers.Remove(handler); }

	public static void ShowVideoAdByZoneKey(string zoneKey, bool showPrePopup, bool showPostPopup)
	{
		ADCVideoZoneType zoneType;
		if (!zones.TryGetValue(zoneKey, out zoneType)) return;
		Console.WriteLine("[AdColony] video shown in zone " + zoneKey);
		if (zoneType != ADCVideoZoneType.V4VC) return;
		foreach (Action<bool, string, int> handler in resultHandlers.ToArray()) handler(true, "reward", 1);
	}
}
