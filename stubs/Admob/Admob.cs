// Stand-in for the Admob ads plug-in: an initialised agent's interstitial is received when loaded; showing it
// presents it and then, as a user closing it, dismisses it. With ADMOB_INTERSTITIAL_TAPPED=1 the user taps it first,
// leaving the application.
using System;
using UnityEngine;

public static class AdmobAdAgent
{
	public static event Action OnReceiveAdInterstitial;
	public static event Action OnPresentScreenInterstitial;
	public static event Action OnDismissScreenInterstitial;
	public static event Action OnLeaveApplicationInterstitial;

	internal static void Raise(Action e) { if (e != null) e(); }
	internal static void Received() { Raise(OnReceiveAdInterstitial); }
	internal static void Shown()
	{
		Raise(OnPresentScreenInterstitial);
		Debug.Log("Interstitial ad shown");
		if (Environment.GetEnvironmentVariable("ADMOB_INTERSTITIAL_TAPPED") == "1") { Debug.Log("Interstitial ad tapped"); Raise(OnLeaveApplicationInterstitial); }
		Raise(OnDismissScreenInterstitial);
	}
}

public class AdmobAd
{
	static AdmobAd instance;
	string adUnitId;

	public static AdmobAd Instance() { return instance ?? (instance = new AdmobAd()); }

	public void Init(string id) { adUnitId = id; }

	public void LoadInterstitialAd(bool testDevice)
	{
		if (!string.IsNullOrEmpty(adUnitId)) AdmobAdAgent.Received();
	}

	public void ShowInterstitialAd()
	{
		if (!string.IsNullOrEmpty(adUnitId)) AdmobAdAgent.Shown();
	}
}
