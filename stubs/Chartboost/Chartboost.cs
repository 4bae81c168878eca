// A stand-in for the Chartboost ad SDK, written for this project from its callers. There is no
// network and no ad to fetch: the SDK initialises on a later frame, a cached interstitial is a
// blank one kept for its location, and showing it prints a line and uses it up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class Chartboost : MonoBehaviour
    {
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        static readonly HashSet<CBLocation> _interstitials = new HashSet<CBLocation>();
        static bool _initialized;

        static Chartboost()
        {
            Host.Resetting += () =>
            {
                didInitialize = null;
                didCloseInterstitial = didDismissInterstitial = didClickInterstitial = null;
                didFailToLoadInterstitial = null;
                _interstitials.Clear();
                _initialized = false;
            };
        }

        public static Chartboost Create()
        {
            return new GameObject("Chartboost").AddComponent<Chartboost>();
        }

        void Update()
        {
            if (_initialized)
                return;
            _initialized = true;
            didInitialize?.Invoke(true);
        }

        public static bool isInitialized()
        {
            return _initialized;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            if (_initialized)
                _interstitials.Add(location);
            else
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.SessionNotStarted);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return _interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!_interstitials.Remove(location))
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            Debug.Log("Chartboost interstitial: " + location);
            didDismissInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }

        /// <summary>No video is ever shown here, so none is kept.</summary>
        public static void cacheRewardedVideo(CBLocation location)
        {
        }
    }

    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string _name;

        CBLocation(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public enum CBImpressionError
    {
        SessionNotStarted,
        NoAdFound
    }
}
