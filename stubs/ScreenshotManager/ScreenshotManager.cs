// Stand-in for the ScreenshotManager plug-in: saves what the screen shows (the host's text screen) into a file in
// an album folder under persistentDataPath and prints its path.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static IEnumerator Save(string fileName, string albumName, bool callback)
	{
		yield return null;
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, albumName));
		string path = Path.Combine(albumName, fileName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".txt");
		Application.CaptureScreenshot(path);
		Debug.Log("Screenshot saved: " + Path.Combine(Application.persistentDataPath, path));
	}
}
