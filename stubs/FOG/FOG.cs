// Stand-in for the FOG portal API: Initialise signs in a guest and answers success, GetUser answers that user, and
// the portal's addresses open through Application.OpenURL.
using System;
using UnityEngine;

public enum APIMode { Live, Sandbox }

namespace FOG
{
	public static class API
	{
		public static APIMode apiMode;
		public static double customID;
		public static bool customDebug;
		public static FOGUser user;
		static string gameName = string.Empty;

		public static void Initialise(string applicationID, string applicationKey, string uniqueGameId, Action<bool> callback)
		{
			user = new FOGUser { userId = 1, userName = "Guest" };
			callback(true);
		}

		public static void setGameName(string name) { gameName = name; }

		public static void GetUser(double userId, Action<FOGUser> callback)
		{
			Debug.Log("FOG user " + user.userName + " (" + userId + ")");
			callback(user != null && user.userId == userId ? user : new FOGUser { userId = userId });
		}

		public static void GoToExternalURL(string url) { Application.OpenURL(url); }

		public static void GoToFog() { Application.OpenURL("http://www.games.example/?game=" + Uri.EscapeDataString(gameName)); }
	}
}
