/*
 * Builds a fresh GameScene for each check, sends GameManager's engine messages by name or plays
 * steps through GameScene.Play, then asserts on the scene's objects, the saved ints, the stubs' ad
 * counters and banners, and the statics of GameManager, CoinManag and LevelSelection. Each test
 * sets its starting prefs or statics before Start, because Start reads them once.
 */
using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The statics below outlive a test, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this constructor runs before each one. Any
    /// static left out of this list would carry one test's state into the next.
    /// </summary>
    public GameManagerTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        RenderSettings.skybox = null;
        SceneManager.loadedScene = null;
        Advertisement.ready = false;
        Advertisement.shown = 0;
        Admob.Instance().interstitialReady = false;
        Admob.Instance().interstitialsShown = 0;
        Admob.Instance().banners.Clear();
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        GameManager.steering = GameManager.Levelfail = GameManager.LevelComplete = GameManager.getLevel = GameManager.counter = 0;
        CoinManag.coincount = 0;
        LevelSelection.restart = 0;
    }

    /// <summary>
    /// Car and Level are saved before the scene is built and Start is sent, since Start picks the
    /// car and level from them.
    /// </summary>
    static GameScene Start(int car, int level)
    {
        PlayerPrefs.SetInt("Car", car);
        PlayerPrefs.SetInt("Level", level);
        var scene = new GameScene();
        scene.Send("Start");
        return scene;
    }

    /// <summary>
    /// Names come in the order GameScene added them: cars, the objectives of each level, the
    /// weather, tree and panel objects, then CarControllPanel and PauseBtn. The expected strings
    /// follow that order.
    /// </summary>
    static string Active(GameScene scene) => string.Join(" ", scene.objects.Where(o => o.activeSelf).Select(o => o.name));

    [Fact]
    public void Start_DrivesTheChosenCar()
    {
        var m = Start(3, 1).manager;
        Assert.Equal(new[] { m.Cars[3] }, m.Cars.Where(c => c.activeSelf));
        Assert.Same(m.Cars[3].transform, m.RccCamera.GetComponent<RCC_Camera>().playerCar);
    }

    /// <summary>
    /// Levels 3, 7 and 15 fall in the rock, snow and forest scenery. The weather text keeps its
    /// trailing space so that it joins the expected string, and it is empty for rock.
    /// </summary>
    [Theory]
    [InlineData(3, "RockSkybox", "RockTexture", "roadRock", "")]
    [InlineData(7, "SnowSkybox", "SnowTexture", "roadsnow", "Snow SnowTrees ")]
    [InlineData(15, "GreenSkyBox", "ForestTexture", "roadForest", "Rain GreenTrees ")]
    public void Start_PlaysTheChosenLevelInItsScenery(int level, string skybox, string texture, string road, string weather)
    {
        var scene = Start(2, level);
        var m = scene.manager;
        Assert.Equal(skybox, RenderSettings.skybox.name);
        Assert.Equal(new[] { texture + "[0]", texture + "[1]" }, m.trn.terrainData.splatPrototypes.Select(s => s.texture.name));
        Assert.Equal(road, m.road.GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Cars[2] Level" + level + "Objectives " + weather + "CarControllPanel PauseBtn", Active(scene));
        // The points list holds Level1 to Level20 in order, so level n sits at index n - 1.
        var point = scene.points[level - 1].transform;
        Assert.Equal((point.position, point.rotation), (m.Cars[2].transform.position, m.Cars[2].transform.rotation));
    }

    [Fact]
    public void Win_ShowsAdsAndPanelAndSavesCoinsAndLevel()
    {
        // The saved Score of 120 plus 35 coins should give 155 after the win, and scoretxt shows
        // the 35.
        PlayerPrefs.SetInt("Score", 120);
        CoinManag.coincount = 35;
        var scene = Start(0, 7);
        var m = scene.manager;
        Admob.Instance().loadInterstitial();
        scene.Play("win");
        Assert.Equal(1, Admob.Instance().interstitialsShown);
        // The stub's showInterstitial clears the ready flag, so a count of 1 together with ready
        // again means another interstitial was loaded after the one shown.
        Assert.True(Admob.Instance().isInterstitialReady());
        Assert.Equal(new[] { "lvlCompltyBan" }, Admob.Instance().banners);
        Assert.Equal("Cars[0] Level7Objectives Snow SnowTrees LevelCompletePanel", Active(scene));
        Assert.Equal("35", m.scoretxt.text);
        Assert.Equal(155, PlayerPrefs.GetInt("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("level7"));
        Assert.Equal(0, GameManager.LevelComplete);
    }

    [Fact]
    public void Fail_ShowsAdsAndFailPanel()
    {
        var scene = Start(0, 1);
        Advertisement.ready = true;
        scene.Play("fail");
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal(new[] { "lvlCompltyBan" }, Admob.Instance().banners);
        Assert.Equal("Cars[0] Level1Objectives levelfailpanel", Active(scene));
    }

    [Fact]
    public void PauseAndResume()
    {
        var scene = Start(0, 1);
        var m = scene.manager;
        Admob.Instance().loadInterstitial();
        scene.Send("Pause");
        Assert.Equal(1, Admob.Instance().interstitialsShown);
        Assert.Equal(0, Time.timeScale);
        Assert.True(m.PausePanel.activeSelf);
        Assert.Equal(new[] { "lvlCompltyBan" }, Admob.Instance().banners);
        scene.Send("Resume");
        Assert.Empty(Admob.Instance().banners);
        Assert.Equal(1, Time.timeScale);
        Assert.False(m.PausePanel.activeSelf);
    }

    [Theory]
    [InlineData("Home", "MainMenu")]
    [InlineData("NextLevel", "LevelSelection")]
    public void HomeAndNextLevel_RemoveBannerShowInterstitialAndLoadScene(string button, string loaded)
    {
        // Pausing first puts the banner up, so the Empty check proves the button took it down.
        var scene = Start(0, 1);
        scene.Send("Pause");
        Admob.Instance().loadInterstitial();
        scene.Send(button);
        Assert.Empty(Admob.Instance().banners);
        Assert.Equal(1, Admob.Instance().interstitialsShown);
        Assert.Equal(loaded, SceneManager.loadedScene);
    }

    [Fact]
    public void Restart_RemovesBannerAndLoadsLevelSelectionWithoutAnAd()
    {
        var scene = Start(0, 1);
        scene.Send("Pause");
        Admob.Instance().loadInterstitial();
        scene.Send("Restart");
        Assert.Empty(Admob.Instance().banners);
        // An interstitial is loaded, yet the count stays 0, which shows that Restart shows no ad.
        Assert.Equal(0, Admob.Instance().interstitialsShown);
        Assert.Equal(1, LevelSelection.restart);
        Assert.Equal("LevelSelection", SceneManager.loadedScene);
    }

    [Fact]
    public void SteeringControl_CyclesAccelerometerWheelAndNeither()
    {
        var scene = new GameScene();
        // With four presses the cycle wraps: accelerometer, wheel, neither, then accelerometer
        // again. Start is not needed for this.
        foreach (var expected in new[] { (true, false), (false, true), (false, false), (true, false) })
        {
            scene.Send("SteeringControl");
            Assert.Equal(expected, (RCC_Settings.Instance.useAccelerometerForSteering, RCC_Settings.Instance.useSteeringWheelForSteering));
        }
    }

    [Fact]
    public void Start_CarAndLevelOutsideTheirRanges_ActivateNoCarMoveNoneAndEnableNoObjectives()
    {
        // 10 and 21 are one past Cars[0..9] and the Level1 to Level20 points. Cars[0] keeps the
        // default position, which shows that nothing moved.
        var scene = Start(10, 21);
        Assert.Equal("CarControllPanel PauseBtn", Active(scene));
        Assert.Equal(default, scene.manager.Cars[0].transform.position);
    }

    [Fact]
    public void Start_Levels16To20_ChangeNoScenery()
    {
        // A skybox of null is the value the constructor reset, and roadRock is the material
        // GameScene put on the road, so neither was changed.
        var scene = Start(0, 16);
        Assert.Null(RenderSettings.skybox);
        Assert.Empty(scene.manager.trn.terrainData.splatPrototypes);
        Assert.Equal("roadRock", scene.manager.road.GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Cars[0] Level11Objectives CarControllPanel PauseBtn", Active(scene));
    }

    [Fact]
    public void Win_TwiceInOneSceneLoad_AddsTheCoinsOnce()
    {
        // Two wins with 35 coins should leave Score at 35, not 70.
        CoinManag.coincount = 35;
        var scene = Start(0, 1);
        scene.Play("win");
        scene.Play("win");
        Assert.Equal(35, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void Fail_IsHandledOncePerSceneLoad()
    {
        var scene = Start(0, 1);
        Advertisement.ready = true;
        scene.Play("fail");
        // The Unity Ads stub's Show leaves ready set. If the second fail were handled, shown would
        // reach 2 and the panel hidden here would be active again.
        scene.manager.levelfailpanel.SetActive(false);
        scene.Play("fail");
        Assert.Equal(1, Advertisement.shown);
        Assert.False(scene.manager.levelfailpanel.activeSelf);
    }

    [Fact]
    public void WinAndFailInOneFrame_TheWinTakesThePlace()
    {
        var scene = Start(0, 1);
        // Both flags are set before the same Update.
        GameManager.Levelfail = 1;
        scene.Play("win");
        Assert.True(scene.manager.LevelCompletePanel.activeSelf);
        Assert.False(scene.manager.levelfailpanel.activeSelf);
    }

    [Theory]
    [InlineData("win", 1, 0)]
    [InlineData("fail", 1, 0)]
    [InlineData("pause", 0, 1)]
    public void Ads_WinAndFailTryUnityAdsFirst_PauseTriesAdMobFirst(string step, int unityShown, int admobShown)
    {
        // Both services are ready, so each row's single expected show tells which one is tried
        // first and that the other is then skipped.
        var scene = Start(0, 1);
        Advertisement.ready = true;
        Admob.Instance().loadInterstitial();
        scene.Play(step);
        Assert.Equal((unityShown, admobShown), (Advertisement.shown, Admob.Instance().interstitialsShown));
    }

    [Fact]
    public void Banner_IsAskedForOnceUntilResume()
    {
        var scene = Start(0, 1);
        scene.Send("Pause");
        // The banner is removed behind GameManager's back. The win must not ask for it again, but
        // after Resume the next Pause does.
        Admob.Instance().removeBanner("lvlCompltyBan");
        scene.Play("win");
        Assert.Empty(Admob.Instance().banners);
        scene.Send("Resume");
        scene.Send("Pause");
        Assert.Equal(new[] { "lvlCompltyBan" }, Admob.Instance().banners);
    }

    [Theory]
    [InlineData("ChangeMaterialsForRocks")]
    [InlineData("ChangeMaterialsForSnow")]
    [InlineData("ChangeMaterialsForForest")]
    public void Scenery_PutsEveryTextureOnTheTerrain(string method)
    {
        var scene = new GameScene();
        var m = scene.manager;
        // One three-texture array serves all three fields, so a single assertion fits each method.
        // Three is one more than GameScene gives, so this checks that every texture is used, not a
        // fixed two.
        m.RockTexture = m.SnowTexture = m.ForestTexture = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
        scene.Send(method);
        Assert.Equal(m.RockTexture, m.trn.terrainData.splatPrototypes.Select(s => s.texture));
    }
}
