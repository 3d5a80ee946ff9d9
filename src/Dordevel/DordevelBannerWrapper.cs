/*
 * Rotates one banner slot between the AdMob, AppLovin and Facebook Audience Network ads, following
 * the queue order given to the constructor. Load reads which networks are enabled and starts at
 * the front of the queue. The caller must call OnUpdate with elapsed time: every REFRESH_RATE
 * seconds it moves to the next network, and it runs a pending timeout after MAX_BANNER_DELAY. Each
 * banner request sets that timeout to skip to the next network, and a load callback clears it only
 * if its network is still current and banners are enabled. Show and Hide set the shared _isEnabled
 * flag that all of these paths check.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using Dordevel.IDChecker;
using AudienceNetwork;

namespace Dordevel
{
	public class DordevelBannerWrapper
    {
        /// <summary>
        /// Seconds a requested banner has to load before the timeout moves on to the next network.
        /// </summary>
        public const float MAX_BANNER_DELAY = 15f;
        /// <summary>
        /// Seconds between rotations driven by OnUpdate.
        /// </summary>
        public const float REFRESH_RATE = 60f;

        /// <summary>
        /// Only ever incremented and always read modulo the queue length, e.g. with a queue of 3 a
        /// value of 4 selects entry 1.
        /// </summary>
        private int _currentNetwork;
        private AdNetwork[] _networksQueue;
        private BannerView _admobBannerView;
        private AdView _facebookBanner;
        private bool _admobEnabled;
        private bool _applovinEnabled;
        private bool _facebookEnabled;
        private bool _facebookBannerLoaded;
        private float _counter;
        private bool _isEnabled = true;

        /// <summary>
        /// Single pending timeout action; null means no timeout is armed.
        /// </summary>
        private Action _checkError;
        private float _nextOnErrorCounter = -10;

        public DordevelBannerWrapper (AdNetwork[] networksQueue)
        {
            string networksString = "";
            for (int i = 0; i < networksQueue.Length; i++) {
                networksString += networksQueue [i].ToString () + ",";
            }
            Debug.Log("Banner queue = " + networksString);
            _networksQueue = networksQueue;
            _currentNetwork = 0;
        }

        #region Init Api
        public void Load()
        {
            // Resetting here makes the first rotation wait a full refresh period after the initial
            // banner.
            _counter = REFRESH_RATE;
            _admobEnabled = DordevelLocator.getPlugin().IsNetworkEnabled(AdNetwork.Admob);
            _applovinEnabled = DordevelLocator.getPlugin().IsNetworkEnabled(AdNetwork.Applovin);
            _facebookEnabled = DordevelLocator.getPlugin().IsNetworkEnabled(AdNetwork.Facebook);

            // Set to -1 so that the first increment in ShowNextBanner selects queue entry 0.
            _currentNetwork = -1;
            ShowNextBanner();

        }

        public void Show()
        {
            _isEnabled = true;
            // ShowNextBanner increments the index first, so Show moves to the next enabled network
            // rather than showing the current one again.
            ShowNextBanner();
        }

        public void Hide()
        {
            // Cleared first so that later load callbacks hide or dispose their banner, and
            // rotation in ShowNextBanner does nothing until Show is called.
            _isEnabled = false;
            if(_admobBannerView != null)
                _admobBannerView.Hide();
                
            if(_facebookBanner != null)
                _facebookBanner.Dispose();

            AppLovin.HideAd();
        }
        #endregion
        #region Facebook
        private void RequestFacebookBanner()
        {
            AudienceNetwork.AdSettings.AddTestDevice("YOUR_TEST_DEVICE_HASH");
			this._facebookBanner = new AdView(FacebookSettings.Instance.FacebookBannerId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
			this._facebookBanner.Register(DordevelLocator.getPlugin().GetGameObject());
			this._facebookBanner.AdViewDidLoad = delegate()
			{
                // Rotation may have moved on while this ad loaded, so it is shown only if Facebook
                // is still the current network.
                if(_networksQueue[_currentNetwork%_networksQueue.Length] == AdNetwork.Facebook && _isEnabled)
                {
                    this._facebookBanner.Show(AudienceNetwork.Utility.AdUtility.height() - 50);
                    _checkError = null;
                }
                else
                {
                    _facebookBanner.Dispose();
                }
			};
			this._facebookBanner.AdViewDidFailWithError = delegate(string msg)
			{
				Debug.Log("Error load facebook banner: " + msg);
			};
            this._facebookBanner.LoadAd();
            // Replaces any timeout already pending, because there is only one slot.
            CheckErrorAfter(MAX_BANNER_DELAY,()=>ShowNextBanner());
        }
        #endregion
        #region  Admob
        private void RequestAdmobBanner()
        {
            // The AdMob view is created once and reused, so its OnAdLoaded handler is attached
            // only once.
            if(_admobBannerView == null)
            {
                // Create a smart banner at the bottom of the screen.
                this._admobBannerView = new BannerView(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.AdMob_Banner), GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);
                // Called when an ad request has successfully loaded.
                this._admobBannerView.OnAdLoaded += delegate(object obj, EventArgs args) {
                    if(_networksQueue[_currentNetwork%_networksQueue.Length] == AdNetwork.Admob  && _isEnabled)
                    {
                        _checkError = null;
                        this._admobBannerView.Show();
                    }
                    else
                    {
                        this._admobBannerView.Hide();
                    }
                };
            }

            // Create an empty ad request.
            AdRequest.Builder builder = new AdRequest.Builder ().AddTestDevice ("SIMULATOR");
            // Extra test devices are optional; a null list is skipped.
            if(DordevelTestDevices.AdmobTestDevices != null) {
                for (int i = 0; i < DordevelTestDevices.AdmobTestDevices.Length; i++) {
                    builder.AddTestDevice (DordevelTestDevices.AdmobTestDevices [i]);
                }
            }
            AdRequest request = builder.Build ();

            
            // Load the banner with the request.
            this._admobBannerView.LoadAd(request);

            CheckErrorAfter(MAX_BANNER_DELAY,()=>ShowNextBanner());
        }
        #endregion
        #region Ad Logic
        public void OnUpdate(float delta)
        {
            _counter -= delta;
            if(_counter<=0)
            {
                _counter = REFRESH_RATE;
                ShowNextBanner();
            }
            // The timeout action is cleared after it runs, so each armed timeout fires at most
            // once.
            _nextOnErrorCounter -= delta;
            if(_nextOnErrorCounter<0 && _checkError!=null)
            {
                _checkError();
                _checkError = null;
            }
        }

        /// <summary>
        /// Arming a new timeout overwrites the previous action and restarts the countdown.
        /// </summary>
        private void CheckErrorAfter(float sec, Action errorMethod)
        {
            _nextOnErrorCounter = sec;
            _checkError = errorMethod;
        }

        private void ShowNextBanner()
        {
            if(_isEnabled)
            {
                // Tries at most one full cycle of the queue. If no queued network is enabled, the
                // index moves forward by the queue length, which gives the same entry modulo the
                // length, and nothing is shown or hidden.
                for (int i = 0; i < _networksQueue.Length; i++) {
                    _currentNetwork++;
                    if (TryShowBanner (_networksQueue [_currentNetwork%_networksQueue.Length])) {
                        Debug.Log("Change banner to "+_networksQueue [_currentNetwork%_networksQueue.Length].ToString ());
                        HideAllExcept(_networksQueue [_currentNetwork%_networksQueue.Length]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as a request is made, not when an ad loads; a failed load is
        /// handled by the timeout set in the request methods.
        /// </summary>
        private bool TryShowBanner(AdNetwork network)
        {
            switch (network)
            {
                case AdNetwork.Admob:
                    if(_admobEnabled)
                    {
                        RequestAdmobBanner();
                        return true;
                    }
                    break;
                case AdNetwork.Applovin:
                    if (_applovinEnabled) {
                        AppLovin.ShowAd(-10000f, -50000f);
                        return true;
                    }      
                    break;
                case AdNetwork.Facebook:
                    if (_facebookEnabled) {
                        RequestFacebookBanner();
                        return true;
                    }
                    break;
                default:
                    break;	
            }
            return false;
        }

        /// <summary>
        /// The Facebook banner is disposed rather than hidden; RequestFacebookBanner creates a new
        /// AdView on its next turn.
        /// </summary>
        private void HideAllExcept(AdNetwork network)
        {
            if(network != AdNetwork.Admob &&  _admobBannerView!=null)
                _admobBannerView.Hide();

            if(network != AdNetwork.Applovin)    
                AppLovin.HideAd();

            if(network != AdNetwork.Facebook &&  _facebookBanner!=null)
                _facebookBanner.Dispose();
        }
        #endregion
    }
}
