// Stand-in for Unity Ads, Unity's ad service: always ready; a shown ad is printed.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady()
		{
			return true;
		}

		public static void Show()
		{
			Debug.Log("Unity Ads interstitial shown");
		}
	}
}
