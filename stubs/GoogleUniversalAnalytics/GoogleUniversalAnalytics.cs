// Stand-in for the Google Universal Analytics plug-in. Each hit's measurement parameters are built as the
// protocol has them; there being no network, the hit is appended to the offline queue file and printed.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class Analytics : MonoBehaviour
{
	public static GoogleUniversalAnalytics gua;
	public string trackingID = string.Empty;
	public string appName = string.Empty;
	public string appVersion = string.Empty;
	public bool useHTTPS;
	public bool useOfflineCache = true;
	public string newLevelAnalyticsEventPrefix = "Level_";
}

public class GoogleUniversalAnalytics
{
	public enum HitType { Screenview, Event }

	static GoogleUniversalAnalytics instance;

	public bool analyticsDisabled;
	/// <summary>
	/// Always false in this stub, whereas the plug-in's property tells whether the internet can be
	/// reached.
	/// </summary>
	public bool internetReachable { get { return false; } }
	string common = string.Empty, offlineCachePath = string.Empty;
	StringBuilder hit;

	public void initialize(Analytics analytics, string trackingID, string clientID, string appName, string appVersion, bool useHTTPS, string offlineCachePath)
	{
		common = "v=1&tid=" + Escape(trackingID) + "&cid=" + Escape(clientID) + "&an=" + Escape(appName) + "&av=" + Escape(appVersion);
		this.offlineCachePath = offlineCachePath ?? string.Empty;
	}

	public void beginHit(HitType type) { hit = new StringBuilder(common).Append("&t=").Append(type.ToString().ToLowerInvariant()); }
	public void addScreenResolution(int width, int height) { hit.Append("&sr=").Append(width).Append('x').Append(height); }
	public void addScreenColors(int depth) { hit.Append("&sd=").Append(depth).Append("-bits"); }
	public void addScreenName(string name) { hit.Append("&cd=").Append(Escape(name)); }

	public void sendEventHit(string category, string action, string label, int value)
	{
		beginHit(HitType.Event);
		hit.Append("&ec=").Append(Escape(category)).Append("&ea=").Append(Escape(action));
		if (label != null) hit.Append("&el=").Append(Escape(label));
		if (value >= 0) hit.Append("&ev=").Append(value);
		sendHit();
	}

	public void sendHit()
	{
		if (analyticsDisabled || hit == null) return;
		string line = hit.ToString();
		hit = null;
		if (offlineCachePath.Length > 0) File.AppendAllText(offlineCachePath, line + "\n");
		Debug.Log("Analytics hit: " + line);
	}

	static string Escape(string s) { return Uri.EscapeDataString(s ?? string.Empty); }
}
