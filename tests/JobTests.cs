/*
 * Checks the game's scripts against the scenes built by Scenes. The constructor resets the engine,
 * PlayerPrefs and ad stubs before every test. Load opens a scene and runs one frame so that Awake
 * and Start have run, and Play also picks the level and presses the objective button. Each test
 * then advances time with Frame or Run, calls handlers as clicks would, and reads objects,
 * PlayerPrefs and the ad counters.
 */
using System;
using System.Linq;
using ChartboostSDK;
using EVP;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of JOBS.md, each started as the engine starts it, on the scenes that
/// example/ builds; then the rules the jobs rest on.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test and clears the
    /// static state left by the previous one.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        Scenes.Use();
        // Ads start not ready and report a finished video, and each test changes only what it
        // needs.
        Advertisement.Ready = false;
        Advertisement.Result = ShowResult.Finished;
        Advertisement.Shown = Chartboost.Shown = GoogleMobileAdsDemoScript.Shown = 0;
    }

    /// <summary>
    /// The single frame runs Awake and Start, so fields the scripts set on start can be read right
    /// away.
    /// </summary>
    static T Load<T>(string scene) where T : UnityEngine.Object
    {
        Engine.LoadScene(scene);
        Engine.Frame();
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static GameplayScript Play(int level)
    {
        // Set before the load so that the level's scripts see it when they start.
        PlayerPrefs.SetInt("CurrentLevel", level);
        var gameplay = Load<GameplayScript>("Level1");
        gameplay.PlayButtonClicked();
        return gameplay;
    }

    /// <summary>
    /// False when the object or any of its parents is inactive, because Find skips those.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    [Fact]
    public void Job1_LevelSelectionUnlocksTheFirstTotalLevels()
    {
        PlayerPrefs.SetInt("totalLevels", 3);
        var levels = Load<LevelSelectionScript>("LevelSelection");
        // A totalLevels of 3 leaves locks 1 to 3 hidden and 4 to 10 shown.
        Assert.Equal(new[] { false, false, false, true, true, true, true, true, true, true }, levels.locks.Select(l => l.activeSelf));
    }

    [Fact]
    public void Job2_PickALevelShowsAnAdThenLoadsLevel1AndBackGoesToMainMenu()
    {
        // Button index 4 stores CurrentLevel 5, as the next asserts show. An ad follows within
        // half a second, and Level1 within another half second.
        Load<LevelSelectionScript>("LevelSelection").LevelButtonClicked(4);
        Assert.True(Active("Pleasewait"));
        Engine.Run(0.5f);
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(GoogleMobileAdsDemoScript.Shown > 0);
        Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
        Engine.Run(0.5f);
        Assert.Equal("Level1", Engine.LoadedScene);

        Load<LevelSelectionScript>("LevelSelection").BackButtonClicked();
        // LoadLevel only marks the scene as pending, and the load happens at the end of the next
        // frame.
        Engine.Frame();
        Assert.Equal("MainMenu", Engine.LoadedScene);
    }

    [Fact]
    public void Job3_BrowsingShowsEachSlotsBusLockAndPriceAndMovesTheCamera()
    {
        var bus = Load<BusSelectionScriptNew>("BusSelection");
        bus.RightButtonClicked();
        Assert.True(bus.Bus6.activeSelf);
        Assert.True(bus.Locked.activeSelf);
        Assert.Equal("500XP", bus.BusPriceText.text);
        Engine.Run(1);
        Assert.Equal(-1301.04f, bus.Cam.localPosition.x, 0.01f);
        Assert.Equal(435.61f, bus.Cam.localPosition.z, 0.01f);

        bus.LeftButtonClicked();
        Assert.False(bus.Locked.activeSelf);
        bus.LeftButtonClicked();
        Assert.Equal("2000XP", bus.BusPriceText.text);
    }

    [Fact]
    public void Job4_BuyingTakesThePriceOrSaysCashIsShort()
    {
        // 600 cash buys slot 2 at 500, leaving 100. Slot 3 then costs 1000, which is more than
        // 100, so the not-enough-cash dialog opens.
        PlayerPrefs.SetInt("UserCash", 600);
        var bus = Load<BusSelectionScriptNew>("BusSelection");
        bus.RightButtonClicked();
        bus.BuyButtonClicked();
        Assert.True(bus.BuyDialog.activeSelf);
        Engine.Frame();
        Assert.False(bus.leftButton.activeSelf || bus.rightButton.activeSelf);
        bus.YesButtonClickedBuyDialog();
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
        Assert.Equal(100, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("100", bus.cashText.text);

        bus.RightButtonClicked();
        bus.BuyButtonClicked();
        Assert.True(bus.NotEnoughCashDialog.activeSelf);
        Assert.False(bus.BuyButton.activeSelf);
        bus.OkButtonNotEnoughCash();
        Assert.False(bus.NotEnoughCashDialog.activeSelf);
        Assert.True(bus.BuyButton.activeSelf && bus.leftButton.activeSelf);
    }

    [Fact]
    public void Job5_SelectingStoresTheBusAndLoadsLevelSelectionAfterTwoAndAHalfSeconds()
    {
        var bus = Load<BusSelectionScriptNew>("BusSelection");
        bus.RightButtonClicked();
        bus.SelectButtonClicked();
        Assert.True(bus.NotEnoughCashDialog.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedBus"));

        bus.OkButtonNotEnoughCash();
        bus.LeftButtonClicked();
        bus.SelectButtonClicked();
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedBus"));
        Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
        // Run(2.4) runs 72 frames of 1/30 s, just short of the 2.5 s wait. The extra 0.2 s takes
        // the total to 2.6 s and triggers the load.
        Engine.Run(2.4f);
        Assert.Equal("BusSelection", Engine.LoadedScene);
        Engine.Run(0.2f);
        Assert.Equal("LevelSelection", Engine.LoadedScene);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(0, true)]
    public void Job6_InAppDoneUnlocksEverySlotOnOpening(int inAppDone, bool locked)
    {
        // With 1, every slot from 2 to 5 opens unlocked. With 0, each of them shows the lock.
        PlayerPrefs.SetInt("InAppDone", inAppDone);
        var bus = Load<BusSelectionScriptNew>("BusSelection");
        for (int slot = 2; slot <= 5; slot++)
        {
            bus.RightButtonClicked();
            Assert.Equal(locked, bus.Locked.activeSelf);
        }
    }

    [Fact]
    public void Job7_RewardedVideoShowsWhenReadyAndPaysOnlyWhenFinished()
    {
        var bus = Load<BusSelectionScriptNew>("BusSelection");
        Assert.False(bus.VideoButton.activeSelf);
        Advertisement.Ready = true;
        Engine.Frame();
        Assert.True(bus.VideoButton.activeSelf);
        bus.VideoButtonClicked();
        // A finished video pays 500. The skipped one after it pays nothing, so the cash stays at
        // 500.
        Assert.Equal("500", bus.cashText.text);
        Advertisement.Result = ShowResult.Skipped;
        bus.VideoButtonClicked();
        Assert.Equal(500, PlayerPrefs.GetInt("UserCash"));
    }

    [Fact]
    public void Job8_LevelStartsFrozenAtItsPositionWithThePickedBusUntilTheObjectiveButton()
    {
        PlayerPrefs.SetInt("CurrentLevel", 7);
        PlayerPrefs.SetInt("SelectedBus", 3);
        var gameplay = Load<GameplayScript>("Level1");
        // Level 7 uses LevelPos[6], a time of 360 s, and bus 3, the only one active.
        Assert.Equal(gameplay.LevelPos[6].transform.localPosition, gameplay.Cars.transform.localPosition);
        Assert.Equal("Level 7", GameObject.Find("LevelText").GetComponent<Text>().text);
        Assert.Equal(360f, gameplay.LevelTime);
        var vehicles = gameplay.Cars.GetComponent<MyVehicleManager>().Vehicles;
        Assert.Same(vehicles[2], MyVehicleManager.SelectedVehicle);
        Assert.Equal(new[] { false, false, true, false, false }, vehicles.Select(v => v.activeSelf));
        Engine.Run(1);
        // The countdown does not run, and the text stays empty, until the objective button is
        // pressed.
        Assert.Equal("", gameplay.TimeText.text);

        gameplay.PlayButtonClicked();
        Assert.False(Active("ObjectiveDialogue"));
        Engine.Run(0.5f);
        // Half a second after 360 s shows "5 : 59".
        Assert.Equal("5 : 59", gameplay.TimeText.text);
    }

    [Fact]
    public void Job9_TimeOutShowsTheFailDialogFrozen()
    {
        var gameplay = Play(1);
        // One 301 s frame runs past level 1's 300 s, and the next frame lets the fail image show.
        Engine.Frame(301);
        Engine.Frame();
        Assert.True(gameplay.failimg.activeSelf);
        Engine.Run(4);
        Assert.True(gameplay.GameFailDialog.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(UnityEngine.Object.FindObjectOfType<VehicleCameraController>().enabled);

        Advertisement.Ready = true;
        gameplay.RespawnVideo();
        Engine.Frame();
        Assert.False(gameplay.failimg.activeSelf);
        // One frame after the respawn shows "4 : 59", so the countdown has restarted from level
        // 1's 300 s.
        Assert.Equal("4 : 59", gameplay.TimeText.text);
    }

    [Fact]
    public void Job10_FinishPaysTheRewardAndUnlocksTheNextLevelOnlyFromTheNewest()
    {
        PlayerPrefs.SetInt("totalLevels", 3);
        PlayerPrefs.SetInt("UserCash", 100);
        // Level 3 pays 1500 (500 per level), taking 100 to 1600, and raises totalLevels from 3 to
        // 4. The second finish entry and the hammer hit pay nothing more and open no fail dialog.
        var gameplay = Play(3);
        Scenes.Enter("Finish");
        Assert.True(GameObject.Find("FinishParticles").activeSelf);
        Scenes.Enter("Finish");
        Scenes.HitHammer();
        Engine.Run(2.1f);
        Assert.Equal("1500", gameplay.RewardText.text);
        Assert.Equal(1600, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(4, PlayerPrefs.GetInt("totalLevels"));
        Engine.Run(4);
        Assert.True(gameplay.GameCompleteDialog.activeSelf);
        Assert.False(gameplay.GameFailDialog.activeSelf);

        // Replaying level 2, below the newest, still pays 1000 (2600 in all) but leaves
        // totalLevels at 4.
        Play(2);
        Scenes.Enter("Finish");
        Engine.Run(2.1f);
        Assert.Equal(2600, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(4, PlayerPrefs.GetInt("totalLevels"));
    }

    [Fact]
    public void Job11_HammerHitSwitchesToTheFailedCameraThenFails()
    {
        var gameplay = Play(1);
        Scenes.HitHammer();
        Assert.True(GameObject.Find("FailedCamera").GetComponent<Camera>().enabled);
        // Null because the main camera is disabled and no other enabled camera has the MainCamera
        // tag.
        Assert.Null(Camera.main);
        Assert.False(GameObject.Find("HammerPivot").GetComponent<Animator>().enabled);
        Assert.True(GameObject.Find("HitSound").GetComponent<AudioSource>().isPlaying);
        Engine.Run(6.1f);
        Assert.True(gameplay.GameFailDialog.activeSelf);
    }

    [Fact]
    public void Job12_PauseResumeRestartAndSound()
    {
        var gameplay = Play(1);
        gameplay.pausebuttonclicked();
        Assert.Equal(0, Time.timeScale);
        Assert.True(gameplay.pausedialouge.activeSelf);
        // The first pause shows one Google interstitial. Pausing again once Unity Ads is ready
        // shows one Unity Ads video.
        Assert.Equal(1, GoogleMobileAdsDemoScript.Shown);
        Advertisement.Ready = true;
        gameplay.pausebuttonclicked();
        Assert.Equal(1, Advertisement.Shown);
        gameplay.ResumeButtonClicked();
        Assert.Equal(1, Time.timeScale);
        Assert.False(gameplay.pausedialouge.activeSelf);

        gameplay.SoundOff();
        Assert.Equal(0, AudioListener.volume);
        gameplay.SoundOn();
        Assert.Equal(1, AudioListener.volume);

        gameplay.RestartButtonClicked();
        // The restart loads a new Level1, so FindObjectOfType returns a new GameplayScript.
        Engine.Frame();
        Assert.Equal("Level1", Engine.LoadedScene);
        Assert.NotSame(gameplay, UnityEngine.Object.FindObjectOfType<GameplayScript>());
    }

    [Fact]
    public void Job13_RespawnVideoPutsTheBusBackAtTheCheckpointOnlyWhenFinished()
    {
        var gameplay = Play(1);
        Scenes.Enter("CheckPoint");
        Scenes.HitHammer();
        Engine.Run(6.1f);
        var bus = MyVehicleManager.SelectedVehicle.transform;
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Skipped;
        gameplay.RespawnVideo();
        Assert.False(gameplay.GameFailDialog.activeSelf);
        // A skipped video closes the fail dialog, but the bus stays at z 105, which is the
        // checkpoint's 80 plus the hammer step of 25.
        Assert.Equal(105, bus.position.z);

        Advertisement.Result = ShowResult.Finished;
        gameplay.RespawnVideo();
        Assert.Equal(CheckPointScript.positionCheckPoint, bus.position);
        Assert.Equal(CheckPointScript.rotationCheckPoint, bus.rotation);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Camera.main);
        // After the finished respawn the countdown can end the level again: 300 s and one more
        // frame bring back the fail image.
        Engine.Frame(300);
        Engine.Frame();
        Assert.True(gameplay.failimg.activeSelf);

        var next = Play(2);
        Scenes.HitHammer();
        Engine.Run(6.1f);
        next.RespawnVideo();
        // No checkpoint is entered on this run, so the respawn puts the bus at level 2's start,
        // LevelPos[1] at (100, 0, -50).
        Assert.Equal(next.LevelPos[1].transform.position, MyVehicleManager.SelectedVehicle.transform.position);
    }

    [Fact]
    public void Job14_CompleteDialogNextPlaysTheFollowingLevelOrGoesHomeAfterTen()
    {
        // Next after level 4 plays level 5 in Level1. After level 10 it goes to MainMenu instead.
        var complete = Play(4).GameCompleteDialog.GetComponent<GameCompleteScript>();
        complete.NextButtonClicked();
        Engine.Frame();
        Assert.Equal("Level1", Engine.LoadedScene);
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));

        Play(10).GameCompleteDialog.GetComponent<GameCompleteScript>().NextButtonClicked();
        Engine.Frame();
        Assert.Equal("MainMenu", Engine.LoadedScene);

        Play(1).GameCompleteDialog.GetComponent<GameCompleteScript>().HomeButtonClicked();
        Engine.Frame();
        Assert.Equal("MainMenu", Engine.LoadedScene);
    }

    [Fact]
    public void Job15_FailDialogRestartsTheSameSceneOrGoesHome()
    {
        var gameplay = Play(2);
        gameplay.GameFailDialog.GetComponent<GameFailScript>().RestartButtonClicked();
        Engine.Frame();
        Assert.Equal("Level1", Engine.LoadedScene);
        Assert.NotSame(gameplay, UnityEngine.Object.FindObjectOfType<GameplayScript>());

        Play(2).GameFailDialog.GetComponent<GameFailScript>().HomeButtonClicked();
        Engine.Frame();
        Assert.Equal("MainMenu", Engine.LoadedScene);
    }

    [Fact]
    public void Job16_HelperWrapsAndClampsAnglesAndFindsTheNearPlane()
    {
        // 725 wraps to 5 (725 - 720), and 100 is clamped to the upper limit of 90.
        Assert.Equal(5, Helper.ClamAngle(725, -360, 360));
        Assert.Equal(90, Helper.ClamAngle(100, -90, 90));
        // No scene is open, so Camera.main is null and every corner is the default vector.
        Assert.Equal(default(Vector3), Helper.ClipPlaneAtNear(new Vector3(1, 2, 3)).UpperLeft);

        Load<GameplayScript>("Level1");
        var corner = Helper.ClipPlaneAtNear(new Vector3(1, 2, 3)).LowerRight;
        // The camera has no rotation, with near 0.3 and field of view 60. The half height is
        // tan(30°) × 0.3 ≈ 0.173, so the lower right corner is at y 2 - 0.173, x 1 + 0.173 × 16/9
        // and z 3 + 0.3.
        Assert.Equal(2 - 0.173f, corner.y, 0.001f);
        Assert.Equal(1 + 0.173f * Camera.main.aspect, corner.x, 0.001f);
        Assert.Equal(3.3f, corner.z, 0.001f);
    }

    [Fact]
    public void CompleteAndFailPathsAlternateAdNetworksEachWithItsOwnCounter()
    {
        Action<GameplayScript> complete = g => g.ShowGameComplete(), fail = g => g.ShowGameOver();
        // Select is lazy, so the four runs happen inside ToArray, in list order.
        var shown = new[] { complete, fail, complete, fail }.Select(path =>
        {
            int google = GoogleMobileAdsDemoScript.Shown;
            path(Play(1));
            Engine.Run(2.3f);
            return GoogleMobileAdsDemoScript.Shown > google ? "Google" : "Chartboost";
        });
        // Each path alternates on its own: the complete path goes Google then Chartboost, and the
        // fail path goes Chartboost then Google.
        Assert.Equal(new[] { "Google", "Chartboost", "Chartboost", "Google" }, shown.ToArray());
    }

    [Fact]
    public void TimeTextShowsMinutesAndZeroPaddedSeconds()
    {
        var gameplay = Play(1);
        // 300 - 174.3 leaves 125.7 s, shown as "2 : 05". The next 15.7 s leave 110 s, shown as "1
        // : 50".
        Engine.Frame(174.3f);
        Assert.Equal("2 : 05", gameplay.TimeText.text);
        Engine.Frame(15.7f);
        Assert.Equal("1 : 50", gameplay.TimeText.text);
    }
}
