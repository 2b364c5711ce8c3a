// Stand-in for the Google Play OBB downloader plugin: there is no Play Store here, so nothing is fetched; the main OBB is found only if a file is already in the expansion folder.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		return Path.Combine(AppContext.BaseDirectory, "Android", "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (!Directory.Exists(expansionFilePath))
		{
			return null;
		}
		string[] found = Directory.GetFiles(expansionFilePath, "main.*.obb");
		return found.Length == 0 ? null : found[0];
	}

	/// <summary>
	/// Only logs; the plugin starts a download.
	/// </summary>
	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: no Play Store to fetch the OBB from");
	}
}
