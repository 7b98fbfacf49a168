// A plain stand-in for the StartApp ad SDK: there is no ad network here, so each call prints that it was made and no ad is shown.
using System;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd()
		{
			Console.WriteLine("StartAppWrapper.loadAd");
		}

		public static void showAd()
		{
			Console.WriteLine("StartAppWrapper.showAd");
		}

		// true when an ad is shown: never here
		public static bool onBackPressed(string gameObjectName)
		{
			Console.WriteLine("StartAppWrapper.onBackPressed: " + gameObjectName);
			return false;
		}
	}
}
