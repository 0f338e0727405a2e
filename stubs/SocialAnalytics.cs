// Stand-in for two Unity engine services (namespace UnityEngine): Social, the platform's
// achievements (no account here: every report fails, callback false), and the Google Analytics
// component the game finds as Analytics (plain: keeps appName, trackingID and appVersion, sends nothing).
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("[Social] ReportProgress " + achievementID + ": not signed in");
			if (callback != null) callback(false);
		}
	}

	public class Analytics : MonoBehaviour
	{
		public string appName = "";
		public string trackingID = "";
		public string appVersion = "";
	}
}
