/*
 * Checks that ChartboostProvider has no interstitial before the SDK's first frame, caches one
 * after it, and that a second show finds the cache already used up.
 */
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class ChartboostProviderTests : TestWorld
{
    [Fact]
    public void CachesAnInterstitialOnceTheSdkHasInitialisedAndShowingUsesItUp()
    {
        Chartboost.Create();
        var provider = new GameObject("Ads").AddComponent<ChartboostProvider>();
        Assert.False(provider.HasInterstitial());
        Host.Frame();
        Assert.True(provider.HasInterstitial());
        provider.ShowInterstitial();
        provider.ShowInterstitial();
        // The expected log is the first show announcing and playing the cached Default ad, then "N
        // ad" from the second show with nothing cached.
        Assert.Equal(new[] { "Show ad", "Chartboost interstitial: Default", "N ad" }, output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries));
    }
}
