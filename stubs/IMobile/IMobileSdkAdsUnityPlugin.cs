// Stand-in for the i-mobile SDK's Unity plug-in (an ad service): spots are registered, inline ads get a
// view id whose visibility it keeps, a fullscreen ad closes at once and tells the observer object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { ICON = 0, BANNER = 1, RECTANGLE = 5 }
	public enum AdAlignPosition { LEFT, CENTER, RIGHT }
	public enum AdValignPosition { TOP, MIDDLE, BOTTOM }

	public class IconParams
	{
		public int iconNumber, iconSize, iconTitleFontSize, iconTitleOffset, iconTitleShadowDx, iconTitleShadowDy, iconViewLayoutWidth;
		public bool iconTitleEnable, iconTitleShadowEnable;
		public string iconTitleFontColor, iconTitleShadowColor;
	}

	static readonly HashSet<string> spots = new HashSet<string>();
	static readonly Dictionary<int, bool> views = new Dictionary<int, bool>();
	static string observer;

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { spots.Add(spotId); }
	public static void registerInline(string publisherId, string mediaId, string spotId) { spots.Add(spotId); }
	public static void start(string spotId) { }
	public static void addObserver(string gameObjectName) { observer = gameObjectName; }

	/// <summary>
	/// In this stub the fullscreen show tells the observer object that the ad closed at once,
	/// inside this call; the real plug-in reports the close only when the user closes the ad.
	/// </summary>
	public static void show(string spotId)
	{
		Console.WriteLine("i-mobile: fullscreen ad shown (" + spotId + ")");
		var target = GameObject.Find(observer);
		if (target != null) target.SendMessage("imobileSdkAdsSpotDidClose", spotId);
	}

	public static int show(string spotId, AdType adType, int left, int top, IconParams iconParams) { return NewView(spotId, adType, "at " + left + "," + top); }
	public static int show(string spotId, AdType adType, AdAlignPosition align, AdValignPosition valign, bool sizeAdjust = false) { return NewView(spotId, adType, "at " + align + " " + valign); }

	static int NewView(string spotId, AdType adType, string where)
	{
		int id = views.Count + 1;
		views[id] = true;
		Console.WriteLine("i-mobile: " + adType + " view " + id + " shown " + where + " (" + spotId + ")");
		return id;
	}

	public static void setVisibility(int adViewId, bool visible)
	{
		views[adViewId] = visible;
		Console.WriteLine("i-mobile: view " + adViewId + (visible ? " shown" : " hidden"));
	}

	internal static void Reset() { spots.Clear(); views.Clear(); observer = null; }
}
