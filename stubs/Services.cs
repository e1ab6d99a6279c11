// Stand-ins for outside services that can't be had here: Google Play sign-in (Prime31.PlayGameServices),
// Android billing (IAPAndroid) and analytics (GameAnalytics). Nobody is signed in and no purchase completes.
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		public static bool isSignedIn() { return false; }
		public static void authenticate() { Debug.Log("Sign-in is not available here"); }
	}
}

public static class IAPAndroid
{
	public static void BuyIAP(string productId) { Debug.Log("Purchase of " + productId + " not completed: no billing here"); }
}

public static class GameAnalytics
{
	public static void LogShopOpened() { Debug.Log("Analytics: shop opened"); }
	public static void LogItemBought(string id) { Debug.Log("Analytics: item bought " + id); }
}
