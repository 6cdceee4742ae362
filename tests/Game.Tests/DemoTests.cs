/*
 * Tests of the ad-service demo screen, clicked through its OnGUI buttons with PlayerLoop.ClickGui,
 * and of the Test screen's Unity Ads button, each checked through the log output, TJAP.log and the
 * Show dump.
 */
using UnityEngine;
using Xunit;

/// <summary>The ad-service test screen (Demo) and the Unity Ads test button (Test).</summary>
public class DemoTests
{
    [Fact]
    public void ADemoButtonReachesItsCallbackAndTheLogShowsIt()
    {
        Play.Start("Demo");
        TJAP.log = string.Empty;
        var output = Play.Output(() =>
        {
            PlayerLoop.ClickGui("展示激励视频");
            PlayerLoop.Frame();
        });
        Assert.True(PlayerLoop.GuiClickHit);
        Assert.Contains("mmmmmm激励视频完成", output);
        Assert.NotEmpty(TJAP.log);
        // One more frame lets OnGUI write the now filled log into the lines that Show appends.
        PlayerLoop.Frame();
        Assert.Contains(TJAP.log, PlayerLoop.Show());

        PlayerLoop.ClickGui("清空日志");
        PlayerLoop.Frame();
        Assert.Empty(TJAP.log);
    }

    [Fact]
    public void TheTestButtonShowsAUnityAdsVideo()
    {
        Play.Start("Test");
        Assert.Contains("Unity Ads: video shown", Play.Output(() => Play.Click("Test/Unit3dADS")));
    }
}
