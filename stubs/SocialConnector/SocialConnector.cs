// Stand-in for the SocialConnector plug-in (the native share sheet): it writes what would be shared.
using System;

public static class SocialConnector
{
	public static void Share(string text, string url) { Console.WriteLine("Share: " + text.Replace("\n", " ") + " " + url); }
}
