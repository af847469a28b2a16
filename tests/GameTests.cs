using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scene frame by frame, as a player would, one job a test.</summary>
public class GameTests : IDisposable
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A fresh temp file is empty, which PlayerPrefs reads as having no keys, so no high score
        // carries over from one test to the next.
        PlayerPrefs.path = Path.GetTempFileName();
        // A static flag outlives scene reloads, so each test resets it.
        GameControl.ExplosionMuted = false;
        Console.SetOut(output);
        GameScene.Load();
        Run(1);
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    /// <summary>
    /// Read afresh on each use, so after a reload it names the new GameControl; the Continue test
    /// relies on this to detect a reload.
    /// </summary>
    static GameControl Control => GameControl.instance;
    static GameObject Banana => Control.BananaToReset;
    static Rigidbody2D Body(string name) => GameObject.Find(name).GetComponent<Rigidbody2D>();
    static string Label(Button button) => button.GetComponentInChildren<Text>().text;

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(1f / 60);
    }

    static void Press()
    {
        // Engine.Frame clears the key at its end, so this is a one-frame press.
        Input.keyDown = KeyCode.Space;
        Run(1);
    }

    static void Click(string button)
    {
        GameScene.Click(button);
        Run(1);
    }

    // Stops the barrels at height 0 and lets the banana fall into the one at x = -15.
    static void LineUpAndCatch()
    {
        for (int i = 0; i < 5; i++)
        {
            var barrel = Body("Barrel" + i);
            barrel.velocity = new Vector2(barrel.velocity.x, 0);
            barrel.transform.position = new Vector3(barrel.transform.position.x, 0, 0);
        }
        // 90 frames are 1.5 s. The banana falls 7 units, from y 9 to the y 2 at which banana and
        // barrel overlap, which takes about √(2·7/9.81) ≈ 1.2 s.
        Run(90);
    }

    static void ScoreOne()
    {
        LineUpAndCatch();
        Press();
        // Gives one second for the banana to fly 15 units to the next barrel and for the scroll
        // that follows.
        Run(60);
    }

    // Aims the barrel holding the banana down and fires, so the banana falls off the screen.
    static void Miss()
    {
        // 180 plus the effector's 90 gives 270 degrees, straight down.
        Control.BananaBarrel.GetComponent<Rigidbody2D>().rotation = 180;
        Press();
        Run(60);
    }

    [Fact]
    public void Launch_OnlyTheHoldingBarrelFiresWithSpinAndSound()
    {
        LineUpAndCatch();
        Assert.False(Banana.activeSelf);
        Press();
        Assert.True(Banana.activeSelf);
        // The banana reappears at its barrel's x of -15.
        Assert.Equal(-15, Banana.transform.position.x);
        Assert.InRange(LaunchBanana.Banana_Rotation, -720, 720);
        // Exactly one shoot line is expected: the other four barrels stay silent.
        Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("sound: shoot"));
        Run(6);
        // Six frames are 0.1 s, so the test expects a tenth of Banana_Rotation, read as degrees a
        // second starting from an angle of 0; the 0.05 angular drag costs well under half a degree
        // here.
        Assert.Equal(LaunchBanana.Banana_Rotation / 10f, Body("Banana").rotation, 0);
    }

    [Fact]
    public void CatchAndScore_FirstCatchOnlyArmsAndTheNextBarrelScores()
    {
        LineUpAndCatch();
        Assert.Equal(0, Control.Score);
        Press();
        Run(60);
        Assert.Equal(1, Control.Score);
        Assert.Equal("SCORE: 1", Control.ScoreText.text);
        // Barrel2, which starts at x 0, is the one the banana reaches 15 units to the right.
        Assert.Equal(GameObject.Find("Barrel2"), Control.BananaBarrel);
    }

    [Fact]
    public void Scroll_BarrelReachedEndsAtMinus15AndTheFarLeftOneWraps()
    {
        LineUpAndCatch();
        Press();
        float farthest = 0;
        // The loop samples before each frame, including right after the press, and keeps the
        // largest x that Barrel0 reaches while the row moves 15 units left.
        for (int i = 0; i < 60; i++, Run(1)) farthest = Math.Max(farthest, Body("Barrel0").transform.position.x);
        Assert.Equal(37.5f, farthest);
        Assert.Equal(-15, Body("Barrel2").transform.position.x);
        Assert.Equal(-30, Body("Barrel1").transform.position.x);
        // Barrel0 leaves the left end, comes in again at the right and ends at 30.
        Assert.Equal(30, Body("Barrel0").transform.position.x);
    }

    [Fact]
    public void BarrelMotion_ScoreZeroOnlySlidesAndPassingX30PicksANewHeight()
    {
        for (int i = 0; i < 5; i++)
        {
            // One frame after loading, with a score of 0, every barrel moves up or down and none
            // spins.
            Assert.NotEqual(0, Body("Barrel" + i).velocity.y);
            Assert.Equal(0, Body("Barrel" + i).angularVelocity);
        }
        var barrel = Body("Barrel4");
        // Placed just past x 30 and far off screen; one frame later it must be back within [-8,
        // 8).
        barrel.transform.position = new Vector3(31, 20, 0);
        Run(1);
        Assert.InRange(barrel.transform.position.y, -8, 7.999f);
    }

    [Fact]
    public void GameOver_ShowsThePanelOnceAndIgnoresSpace()
    {
        // Stored before the reload, so the new scene starts with a best score of 2.
        PlayerPrefs.SetInt("HighestScore", 2);
        GameScene.Load();
        Run(1);
        LineUpAndCatch();
        // A miss with a score of 0 ends the game without beating 2, so the stored value stays 2.
        Miss();
        Assert.True(Control.GameOver);
        Assert.True(Control.GameOverText.activeSelf);
        Assert.Equal("HIGH SCORE: 2", Control.HighScoreText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("HighestScore"));
        foreach (var button in new[] { Control.ContinueButton, Control.ResetButton, Control.MusicButton, Control.SoundButton })
            Assert.True(button.gameObject.activeSelf);
        // Overwriting the text shows whether pressing Space after game over runs the game-over
        // step a second time.
        Control.HighScoreText.text = "set once";
        Press();
        Assert.False(Control.ShootBanana);
        Assert.Equal("set once", Control.HighScoreText.text);
    }

    [Fact]
    public void HighScore_NewBestIsSavedAndSurvivesResetAndRestart()
    {
        // A score of 1 beats the empty file, because GetInt reads the missing key as 0.
        ScoreOne();
        Miss();
        Assert.Equal("NEW HIGH SCORE!", Control.HighScoreText.text);
        Click("ResetButton");
        Assert.Equal(1, HighScore.highScore.GetHighestPlayerScore());
        GameScene.Load();
        Run(1);
        Assert.Equal(1, HighScore.highScore.GetHighestPlayerScore());
    }

    [Fact]
    public void Continue_FinishedResumesOnceAndTheSameBarrelOnlyRearms()
    {
        ScoreOne();
        Miss();
        GameScene.Click("ContinueButton");
        Assert.Equal((-15f, 9f), (Banana.transform.position.x, Banana.transform.position.y));
        Assert.False(Control.GameOver);
        Assert.False(Control.GameOverText.activeSelf);
        // The scroll has moved Barrel2 to x -15, so the banana falls back into it; catching again
        // in the same barrel gives no point.
        Run(90);
        Assert.Equal(GameObject.Find("Barrel2"), Control.BananaBarrel);
        Assert.Equal(1, Control.Score);
        Assert.True(Control.RunScore);
        Miss();
        Assert.False(Control.ContinueButton.gameObject.activeSelf);
    }

    [Fact]
    public void Continue_SkippedReloadsFailedKeepsThePanelAndUnreadyAdsDoNothing()
    {
        var first = Control;
        LineUpAndCatch();
        Miss();
        Advertisement.result = ShowResult.Failed;
        Click("ContinueButton");
        Assert.Equal("Ads Unavailable", Label(Control.ContinueButton));
        Assert.True(Control.GameOverText.activeSelf);
        Advertisement.result = ShowResult.Skipped;
        Click("ContinueButton");
        // A skipped ad reloads the scene, so Control now names a new GameControl.
        Assert.NotEqual(first, Control);

        GameScene.Load();
        Object.Destroy(GameObject.Find("Ads"));
        Run(1);
        LineUpAndCatch();
        Miss();
        Click("ContinueButton");
        Assert.True(Control.GameOver);
    }

    [Fact]
    public void Reset_ReloadsWithScoreZeroAndKeepsTheOneMusicObject()
    {
        var music = GameObject.Find("Music");
        ScoreOne();
        Miss();
        // Time is stopped first to check that Reset starts it again.
        Time.timeScale = 0;
        Click("ResetButton");
        Assert.Equal(0, Control.Score);
        Assert.False(Control.GameOver);
        Assert.Equal(1, Time.timeScale);
        // After the reload, the carried-over Music object is the only KeepAudio, and it is still
        // playing.
        Assert.Single(Object.FindObjectsOfType<KeepAudio>());
        Assert.Equal(music, GameObject.Find("Music"));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Music_PausedStaysOffAcrossResetAndTheNextClickPlays()
    {
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        LineUpAndCatch();
        Miss();
        Click("MusicButton");
        Assert.False(music.isPlaying);
        Assert.Equal("Music (Off)", Label(Control.MusicButton));
        // The paused state and its label survive the reload.
        Click("ResetButton");
        Assert.Equal("Music (Off)", Label(Control.MusicButton));
        LineUpAndCatch();
        Miss();
        Click("MusicButton");
        Assert.True(music.isPlaying);
        Assert.Equal("Music (On)", Label(Control.MusicButton));
    }

    [Fact]
    public void Sound_MutedStaysMutedAcrossResetAndPlaysNoShootSound()
    {
        LineUpAndCatch();
        Miss();
        // Drops the shoot line printed during Miss, so the final check sees only what happens
        // after the mute.
        output.GetStringBuilder().Clear();
        Click("SoundButton");
        Assert.Equal("Sound (Off)", Label(Control.SoundButton));
        Click("ResetButton");
        Assert.Equal("Sound (Off)", Label(Control.SoundButton));
        ScoreOne();
        Assert.Equal(1, Control.Score);
        Assert.DoesNotContain("sound: shoot", output.ToString());
    }

    [Fact]
    public void Banner_IsShownOnceAdsAreReady()
    {
        Assert.Contains("ad shown: banner", output.ToString());
    }

    [Fact]
    public void Clouds_DriftLeftAndWrapToTheRightAtARandomHeight()
    {
        var cloud = Body("Cloud0");
        float x = cloud.transform.position.x;
        Run(60);
        // 60 frames are one second, which should move the cloud 1.5 units left, checked to 2
        // decimals.
        Assert.Equal(x - 1.5f, cloud.transform.position.x, 2);
        cloud.transform.position = new Vector3(-32.1f, 0, 0);
        Run(1);
        // Past x -32 the cloud moves to x 32, at a height within [-12, 12).
        Assert.Equal(32, cloud.transform.position.x);
        Assert.InRange(cloud.transform.position.y, -12, 11.999f);
    }

    [Fact]
    public void Variants_BarrelsSpinSlideOrTurnOnACatch()
    {
        GameScene.Load("rotate");
        Run(60);
        // 60 frames at 60 degrees a second turn the barrel from 270 to 330.
        Assert.Equal(330, Body("Barrel0").rotation, 0);

        GameScene.Load("slide");
        Run(100);
        Assert.InRange(Body("Barrel0").transform.position.y, -6.2f, -4);
        // After 100 frames Barrel0 is near the bottom of its -6 to 6 range and heading up.
        Assert.True(Body("Barrel0").velocity.y > 0);

        GameScene.Load("flip");
        Run(300);
        Assert.Equal(GameObject.Find("Barrel1"), Control.BananaBarrel);
        // The catching barrel turns from 90 to about 270 and stops, while Barrel2 keeps its
        // starting 90.
        Assert.InRange(Body("Barrel1").rotation, 269, 273);
        Assert.Equal(0, Body("Barrel1").angularVelocity);
        Assert.Equal(90, Body("Barrel2").rotation);

        // A fast clockwise turn (negative speed) still stops within its first half turn.
        GameScene.Load("flip");
        GameObject.Find("Barrel1").GetComponent<RotateOnCollision>().rotationSpeed = -500;
        Run(120);
        // Even at -500 degrees a second, the stop lands within 15 degrees of 270.
        Assert.InRange(Body("Barrel1").rotation, 255, 285);
        Assert.Equal(0, Body("Barrel1").angularVelocity);
    }
}
