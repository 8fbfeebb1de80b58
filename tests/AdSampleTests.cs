/*
 * Plays the AdSample root scene with one tap and checks the log order: the interstitial is
 * requested, then shown exactly once, then closed.
 */
using Xunit;

public class AdSampleTests
{
	[Fact]
	public void TheSampleSceneRequestsShowsAndClosesAnInterstitial()
	{
		string log = PlayerScript.Run("frames 5\ntap Intersititial\nframes 90\n", null, "--root AdSample");
		int requested = log.IndexOf("[ad] interstitial requested"), shown = log.IndexOf("[ad] interstitial shown");
		Assert.True(requested >= 0 && shown > requested, log);
		Assert.True(log.IndexOf("[ad] interstitial closed") > shown, log);
		Assert.Equal(shown, log.LastIndexOf("[ad] interstitial shown"));	// one tap, one interstitial
	}
}
