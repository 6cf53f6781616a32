// Stand-in for the SocialConnector plugin (the phone's share sheet): it prints what would be shared.
using System;

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Console.WriteLine("[Share] " + text + " " + url + (textureUrl != null ? " " + textureUrl : ""));
	}
}
