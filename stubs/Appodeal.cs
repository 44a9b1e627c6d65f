// Stand-in for the Appodeal ad SDK, not the SDK: initialising an ad type makes it loaded, and a
// show writes a line and is counted. No ad network is reached.
using System;
using System.Collections.Generic;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		static readonly HashSet<int> loaded = new HashSet<int>();
		public static int shows;

		public static void initialize(string appKey, int adTypes) { loaded.Add(adTypes); }
		public static bool isLoaded(int adTypes) { return loaded.Contains(adTypes); }

		public static void show(int adTypes)
		{
			shows++;
			Console.WriteLine("Ad shown: type " + adTypes);
		}
	}
}

namespace AppodealAds.Unity.Common
{
	// The script imports this namespace and uses nothing from it.
	static class Namespace { }
}
