// Stand-in for Unity Ads (namespace UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult).
// Ads are a paid outside service: no ad is ever ready; Show answers its resultCallback with Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) { Debug.Log("[Advertisement] Initialize " + appId); }

		public static bool isReady() { return false; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("[Advertisement] Show " + zoneId + ": not ready");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
