// Stand-in for UnityEngine (the Unity engine host): Application and Screen, set by the host.
namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum ScreenOrientation
	{
		Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		// the folder exists whenever the game asks for it, as on a device
		public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(UnityHost.DataPath); return UnityHost.DataPath; } }
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { UnityHost.pendingLevel = name; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}
}
