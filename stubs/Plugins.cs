// Stand-ins for the plug-ins: Facebook, the ads, analytics and Play Games. They print what they
// would show or send; the namespaces that the game only imports get one empty type each.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IShareResult
	{
		string RawResult { get; }
		string Error { get; }
		bool Cancelled { get; }
	}

	public static class FB
	{
		class ShareResult : IShareResult
		{
			public string RawResult { get; set; }
			public string Error => null;
			public bool Cancelled => false;
		}

		public static void Init(Action onInitComplete) => onInitComplete();

		/// <summary>Answers posted, with the shared link as its raw result.</summary>
		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, Action<IShareResult> callback){
			Debug.Log("facebook: shared " + link);
			callback(new ShareResult { RawResult = link.ToString() });
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() => Debug.Log("play games: activated");
	}
}

namespace SA.Analytics.Google
{
	public class GA_Client
	{
		public void SendScreenHit(string screen) => Debug.Log("analytics: screen " + screen);
	}

	public static class GA_Manager
	{
		public static GA_Client Client = new GA_Client();
	}
}

namespace GoogleMobileAds.Api { class Imported { } }
namespace CodeStage.AntiCheat.ObscuredTypes { class Imported { } }

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner { }

public static class GoogleMobileAd
{
	/// <summary>True after an interstitial is loaded, until it is shown.</summary>
	public static bool IsInterstitialReady { get; private set; }

	public static void Init() => Debug.Log("ads: init");

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size){
		Debug.Log("ads: banner " + size + " at " + anchor);
		return new GoogleMobileAdBanner();
	}

	public static void LoadInterstitialAd(){
		IsInterstitialReady = true;
		Debug.Log("ads: interstitial loaded");
	}

	public static void ShowInterstitialAd(){
		IsInterstitialReady = false;
		Debug.Log("ads: interstitial shown");
	}
}
