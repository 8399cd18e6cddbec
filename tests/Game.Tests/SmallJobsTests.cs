using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The smaller jobs the start offers: the splash scene, the server select, the check mode, and a
/// Start with no server listening.
/// </summary>
public class SmallJobsTests : HostTest
{
    public SmallJobsTests()
    {
        Host.LoadSceneDescriptions(Path.Combine(AppContext.BaseDirectory, "Scenes.json"));
    }

    [Fact]
    public void SplashShowsEachEntryForItsTimeThenTheTitle()
    {
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("SplashScene/Splash1") != null, 30f));
        float shown = Time.time;
        Assert.Null(GameObject.Find("SplashScene/Splash2"));

        Assert.True(Host.RunUntil(() => GameObject.Find("SplashScene/Splash2") != null, 5f));
        Assert.InRange(Time.time - shown, 1.9f, 2.1f);
        Assert.Null(GameObject.Find("SplashScene/Splash1"));

        Assert.True(Host.RunUntil(() => GameObject.Find("StartPage") != null, 5f));
        Assert.InRange(Time.time - shown, 3.9f, 4.2f);
    }

    [Fact]
    public void AKeyPressSkipsTheSplashesToTheTitle()
    {
        Host.LoadScene("GamePreprocesser");
        Assert.True(Host.RunUntil(() => GameObject.Find("SplashScene/Splash1") != null, 30f));
        Host.RunFor(0.5f);
        Assert.NotNull(GameObject.Find("SplashScene/Splash1"));

        // The key is down for one frame; the next frame loads the title.
        Host.PressKey(KeyCode.Space);
        Host.Step();
        Host.Step();
        Assert.NotNull(GameObject.Find("StartPage"));
        Assert.Null(GameObject.Find("SplashScene"));
    }
}
