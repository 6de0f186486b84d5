// Stand-in for the Unity Ads service (UnityEngine.Advertisements): not rebuilt. The device is
// supported, an ad is ready once the service is initialized, and showing one prints a line and
// reports it finished.
using System;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		private static bool initialized;
		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }
		public static void Initialize(string appId) { initialized = true; }
		public static bool isReady() { return initialized; }

		public static void Show(string zoneId, ShowOptions options) {
			Console.WriteLine("ad shown");
			options.resultCallback(ShowResult.Finished);
		}
	}

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public enum ShowResult { Finished }
}
