/*
 * Drives the ad rotation through commands: no ad on the title, then ten interstitials and one
 * cut-in in battle, and an ad before the back key quits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : Play
{
	[Fact]
	public void TenInterstitialsThenACutInAndNothingOnTheTitle()
	{
		Assert.DoesNotContain("ad shown", Do("ad"));
		Battle();
		// The eleventh request is the cut-in, which resets adCounter so the next request starts
		// over with an interstitial.
		var said = Do(Enumerable.Repeat("ad", 11).ToArray());
		Assert.Equal(10, Count(said, "interstitial ad shown"));
		Assert.EndsWith("appC Cloud: cut-in ad shown\n", said);
		Assert.Equal(0, game.ads.adCounter);
		Assert.Contains("interstitial ad shown", Do("ad"));
	}

	[Fact]
	public void BackKeyShowsTheAdAndQuitsWhenItCloses()
	{
		Assert.False(game.Command("back"));
		Assert.True(Engine.quit);
		Assert.Contains("interstitial ad shown", log.ToString());
	}
}
