/*
 * Declares the contract for an ads and events service backed by a Unity GameObject: load-state
 * queries, init and disable calls, ad display requests, an asynchronous button load, and string
 * events.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    public interface IDordevel
    {
		GameObject GetGameObject();

        bool IsNetworkEnabled(AdNetwork network);

		bool IsInterstitialLoaded { get; }
		bool IsRewardedVideoLoaded { get; }
		bool IsRewardedVideoShowing { get; }

		event Action OnInterstitialAdClosed;

        void Init();

        void DisableAds();
        void ShowBanner();
        void HideBanner();

		/// <summary>
		/// Takes one AdNetwork value as an argument, unlike the parameterless overload below.
		/// </summary>
		void ShowInterstitial(AdNetwork exclude);
		void ShowInterstitial();
        void ShowInterstitialVideoAd();
        
        /// <summary>
        /// The result reaches the caller as a single bool through the callback, not as a return
        /// value.
        /// </summary>
        void ShowRewardedVideoAd(Action<bool> callback);
        
        void LoadButton(System.Action<DordevelButton> onButtonLoadedCallback);

        /// <summary>
        /// Overloads accept one to five string parts.
        /// </summary>
        void SendEvent(string p1);
        void SendEvent(string p1, string p2);
        void SendEvent(string p1, string p2, string p3);
        void SendEvent(string p1, string p2, string p3, string p4);
        void SendEvent(string p1, string p2, string p3, string p4, string p5);
    }
}
