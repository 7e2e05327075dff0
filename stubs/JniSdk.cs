// Stand-in for the ad SDK: logs each call and shows no ad.
using UnityEngine;

public static class JniSdk
{
	public static void CallHideBanner() => Debug.Log("JniSdk.CallHideBanner");
	public static void CallPosAds(string tag, string arg) => Debug.Log("JniSdk.CallPosAds " + tag);
}
