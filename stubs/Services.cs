// Stand-in for the phone's system UI and the ad network plugins: each call is only counted; no ads are shown and nothing is charged.

public static class DisableSystemUI {
	public static int Calls;
	public static void DisableNavUI() { Calls++; }
}

public static class AdmobMIRETRA {
	public static int HideBannerCalls;
	public static void _hideBanner() { HideBannerCalls++; }
}

public static class AdmobVNTIS_Interstitial {
	public static int ShowCalls;
	public static void _showInterstitialImmediately() { ShowCalls++; }
}
