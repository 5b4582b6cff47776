/*
 * Plays the game through Game.Run with the same commands as example/ and checks its rules: bottle
 * spawning, belt and texture motion, handles, spill triggers, portals, the launcher, losses, best
 * score, pause, restart and camera-facing labels. The world is static, so Time.time and
 * PlayerPrefs carry over between tests; tests only wait relative amounts, StartGame resets the
 * time scale and stored best, and loading a scene empties the objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test opens the Start scene and presses Start, as a player does, then drives Main a frame
/// at a time through the same commands as example/.</summary>
public class GameTests
{
    readonly UIManager ui;
    readonly GameManager gm;

    public GameTests()
    {
        StartGame(0);
        ui = Game.Find<UIManager>();
        gm = Game.Find<GameManager>();
    }

    /// <summary>Opens Start with that best score stored, presses Start and runs Main's first frame.</summary>
    static void StartGame(int storedBest)
    {
        Game.AddScenes();
        Time.timeScale = 1f;
        // Set in memory before Main is built; BestScoreOfEarlierRunsIsLoaded expects it to arrive
        // in BestScore.
        PlayerPrefs.SetInt("myHighestScore", storedBest);
        SceneManager.LoadScene("Start");
        // This frame ends by building Start; the press and its frame should leave Main built, and
        // the last frame is Main's first, where its scripts get Awake and Start.
        Game.Run("wait 0.02");
        Game.Run("start");
        Game.Run("wait 0.02");
    }

    static MilkBottleScript FirstBottle => Game.Find<MilkBottleScript>();

    /// <summary>Waits until the bottle is on the belt at z and under its handle, then presses the handle.</summary>
    static void PressOver(MilkBottleScript b, float z, string handle)
    {
        // Steps a frame at a time, at most 2000 frames (40 s), until the bottle is on that belt's
        // z with x at least 9.8; at 0.04 a frame it then stands within one step of the handle at x
        // = 10.
        for (int i = 0; i < 2000 && (b.transform.position.z != z || b.transform.position.x < 9.8f); i++) Game.Run("wait 0.02");
        Game.Run(handle);
    }

    [Fact]
    public void StartButtonOpensMain()
    {
        Assert.NotNull(gm);
        Assert.Null(Game.Find<StartManager>());
    }

    [Fact]
    public void OneBottleAtOnceThenOneEveryFiveToNineSeconds()
    {
        Assert.Equal(new Vector3(0, 0, 0).ToString(), FirstBottle.transform.position.ToString());
        Game.Run("wait 4.9");
        Assert.Single(Game.All<MilkBottleScript>());
        // After 9.1 s in all a second bottle must exist, while at 4.9 s there is still one.
        Game.Run("wait 4.2");
        Assert.Equal(2, Game.All<MilkBottleScript>().Count());
    }

    [Fact]
    public void BeltsMoveBottlesAndTexturesUntilStopped()
    {
        Game.Run("wait 1");
        // 50 frames took the bottle from x = 0 to 2, so a running belt moves it 0.04 each frame.
        Assert.Equal(2f, FirstBottle.transform.position.x, 2);
        Assert.Equal(0f, FirstBottle.transform.position.z);
        Assert.Equal(0.04f, gm.milkTrackMaterial.GetTextureOffset("_MainTex").y, 2);
        gm.milkTrackStop = true;
        Game.Run("wait 1");
        Assert.Equal(2f, FirstBottle.transform.position.x, 2);
        Assert.Equal(0.04f, gm.milkTrackMaterial.GetTextureOffset("_MainTex").y, 2);
    }

    [Fact]
    public void HandleDoesItsStepStopsTheBeltAndWaitsForItsClip()
    {
        var b = FirstBottle;
        // After 225 frames the bottle is at about x = 9, so the first two presses come before it
        // is under the handle and must not fill it.
        Game.Run("wait 4.5");
        Game.Run("milk");
        Assert.False(b.putMilk);
        Game.Run("wait 0.3");
        Game.Run("milk");
        Assert.False(b.putMilk);
        Game.Run("wait 0.3");
        Game.Run("milk");
        Assert.True(b.putMilk);
        Assert.Equal("putMilk", b.GetComponent<Animator>().trigger);
        // The filled bottle is held at x = 10 for over 0.9 s and moves on within 1.1 s.
        Assert.Equal(10f, b.transform.position.x);
        Game.Run("wait 0.9");
        Assert.Equal(10f, b.transform.position.x);
        Game.Run("wait 0.2");
        Assert.True(b.transform.position.x > 10f);
    }

    [Fact]
    public void FilledBottlePassesItsSpillTriggerOntoThePlugBelt()
    {
        var b = FirstBottle;
        PressOver(b, 0, "milk");
        Game.Run("wait 4.6");
        // Filled, it passed its spill trigger at x = 16, went through the portal at x = 18 and has
        // gone 0.2 onto the plug belt.
        Assert.Equal(new Vector3(0.2f, 0, -10).ToString(), b.transform.position.ToString());
        // With the milk belt stopped, the plug belt alone carries it 2 more in 1 s, and no loss is
        // recorded.
        gm.milkTrackStop = true;
        Game.Run("wait 1");
        Assert.Equal(2.2f, b.transform.position.x, 2);
        Assert.Equal(0f, ui.lostSlider.value);
    }

    [Fact]
    public void FinishedBottleIsLaunchedAndScored()
    {
        var b = FirstBottle;
        PressOver(b, 0, "milk");
        PressOver(b, -10, "plug");
        PressOver(b, -20, "logo");
        Game.Run("wait 4.6");
        Assert.Equal("制作牛奶：1", ui.milkAmount.text);
        Assert.Equal("制作的牛奶：\n1瓶", ui.milkAmount1.text);
        Assert.Equal(50f, b.GetComponent<Rigidbody>().velocity.y);
        float before = gm.milkTrackMaterial.GetTextureOffset("_MainTex").y;
        Game.Run("wait 0.1");
        // Over the 5 frames after launch the milk belt texture moves 0.21; adding 1 before % 1
        // keeps the difference right if the offset wrapped past 1.
        Assert.Equal(0.21f, (gm.milkTrackMaterial.GetTextureOffset("_MainTex").y - before + 1) % 1, 3);
    }

    [Fact]
    public void UnfilledBottleIsSpilledOffTheBeltAndCountedOnce()
    {
        var b = FirstBottle;
        // After 380 frames the bottle is at about x = 15.2, inside the overlap with the spill
        // trigger at x = 16, which begins once x passes 15.
        Game.Run("wait 7.6");
        Assert.False(b.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(10f, ui.lostSlider.value);
        float x = b.transform.position.x;
        // The spilled bottle now moves along +z, the trigger's forward axis, keeping its x, and
        // the loss stays at 10.
        Game.Run("wait 0.5");
        Assert.Equal(x, b.transform.position.x);
        Assert.True(b.transform.position.z > 4f);
        Assert.Equal(10f, ui.lostSlider.value);
    }

    [Fact]
    public void TenLostBottlesEndTheGame()
    {
        // Up to 200 waits of 1 s, until losses of 10 each have filled the lost slider to 100.
        for (int i = 0; i < 200 && !ui.gameOverPanel.activeSelf; i++) Game.Run("wait 1");
        Assert.Equal(100f, ui.lostSlider.value);
        Assert.Equal("最佳纪录：0瓶", ui.milkAmount2.text);
        Assert.True(ui.liYunLongImage[0].activeSelf);
        Assert.False(ui.gamePanel.activeSelf);
    }

    [Fact]
    public void BestScoreOfEarlierRunsIsLoaded()
    {
        StartGame(7);
        Assert.Equal(7, Game.Find<BestScore>().MyBestScore);
    }

    [Fact]
    public void GameOverKeepsTheHigherOfScoreAndStoredBest()
    {
        StartGame(8);
        var ui = Game.Find<UIManager>();
        // A score of 2 under a stored 8 keeps 8 and shows image 1; a score of 9 then replaces the
        // stored best.
        ui.GameOverUILayOut(2);
        Assert.Equal("最佳纪录：8瓶", ui.milkAmount2.text);
        Assert.Equal(8, PlayerPrefs.GetInt("myHighestScore", 0));
        Assert.True(ui.liYunLongImage[1].activeSelf);
        ui.GameOverUILayOut(9);
        Assert.Equal("最佳纪录：9瓶", ui.milkAmount2.text);
        Assert.Equal(9, PlayerPrefs.GetInt("myHighestScore", 0));
    }

    [Fact]
    public void PauseResumeAndRestart()
    {
        Game.Run("wait 1");
        Game.Run("pause");
        float x = FirstBottle.transform.position.x;
        Game.Run("wait 1");
        Assert.Equal(x, FirstBottle.transform.position.x);
        Assert.True(ui.pausePanel.activeSelf);
        // The resume press runs one frame, enough to see the bottle move again.
        Game.Run("resume");
        Assert.True(FirstBottle.transform.position.x > x);
        Assert.True(ui.gamePanel.activeSelf);
        Game.Run("pause");
        Game.Run("restart");
        Assert.Equal(1f, Time.timeScale);
        // Restart gives a fresh Main: a new GameManager, and no bottle until its scripts first
        // run.
        Assert.NotSame(gm, Game.Find<GameManager>());
        Assert.Null(Game.Find<MilkBottleScript>());
    }

    [Fact]
    public void LabelsFaceTheCamera()
    {
        var camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        var label = Game.Find<LookAtCamera>().transform;
        Assert.Equal((camera.position - label.position).normalized.ToString(), label.forward.ToString());
    }

    [Fact]
    public void TextureScrollsWrapsAndStops()
    {
        var uv = Game.Find<UVOffsetMove>();
        Game.Run("wait 1.5");
        // Main's first frame plus 75 frames gives 1.52 s of scrolling at 1 a second, which wraps
        // to 0.52; the later 0.2 s adds 0.2.
        Assert.Equal(0.52f, uv.m_Material.GetTextureOffset("_MainTex").y, 2);
        uv.StopUVMove(true);
        Game.Run("wait 1");
        Assert.Equal(0.52f, uv.m_Material.GetTextureOffset("_MainTex").y, 2);
        uv.StopUVMove(false);
        Game.Run("wait 0.2");
        Assert.Equal(0.72f, uv.m_Material.GetTextureOffset("_MainTex").y, 2);
    }
}
