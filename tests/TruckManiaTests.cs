/*
 * xUnit tests that drive the game scripts through the console host: each loads a scene with
 * Program.Load or the Play helper, issues the text commands a player would type, and checks
 * panels, PlayerPrefs, static flags and Application.Log. All this state is global and static, so
 * parallel runs are switched off and each test starts by wiping PlayerPrefs and the log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the game's scripts in the scenes that the host builds, through the host's commands and frames.
public abstract class HostTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one;
    /// AudioListener.pause, Time.time and the scripts' static fields are not reset and carry over
    /// from earlier tests.
    /// </summary>
    protected HostTest()
    {
        PlayerPrefs.DeleteAll();
        Application.Log.Clear();
    }

    protected static MainMenuManager Menu => (MainMenuManager)Program.Script;
    protected static PlayerManager Player => (PlayerManager)Program.Script;

    protected static string OpenPanels() => Program.OpenPanels(Menu);

    /// <summary>
    /// Run calls LevelSelection directly, so a level whose button is locked still loads; the 64
    /// frames of "wait 1" let the delayed gameplay load happen.
    /// </summary>
    protected static void Play(int level)
    {
        Program.Load(1);
        Program.Run("LevelSelection " + level);
        Program.Run("wait 1");
    }
}

public class GameTests : HostTest
{
    [Fact]
    public void MenuStartRestoresSoundUnlocksFirstLevelAndShowsMain()
    {
        Program.Load(1);
        Assert.False(AudioListener.pause);
        // With empty PlayerPrefs, menu Start sets LevelsCompleted to 1, so only the first of the
        // twenty buttons is interactable.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
        Assert.True(Menu.LevelSelectionpanel.transform.GetChild(0).GetComponent<Button>().interactable);
        Assert.False(Menu.LevelSelectionpanel.transform.GetChild(1).GetComponent<Button>().interactable);
        Assert.Equal("0", OpenPanels());
        Assert.True(Program.Inapp.inapp.All(b => b.activeSelf));
    }

    [Fact]
    public void PlayOpensModeSelection()
    {
        Program.Load(1);
        Program.Run("PlayClick");
        Assert.Equal("1", OpenPanels());
    }

    [Fact]
    public void ModeSelectionSetsModeAndOpensLevelSelection()
    {
        Program.Load(1);
        Program.Run("ModeSelection 2");
        Assert.Equal(2, MainMenuManager.CurrentMode);
        Assert.Equal("2", OpenPanels());
    }

    [Fact]
    public void LevelSelectionShowsLoadingAndAnAdThenLoadsGameplayAfterOneSecond()
    {
        Program.Load(1);
        Program.Run("LevelSelection 3");
        Assert.Equal(3, MainMenuManager.CurrentLevel);
        // Panel 5 alone is open while gameplay waits; the scene still reads 1 until "wait 1" runs
        // its 64 frames.
        Assert.Equal("5", OpenPanels());
        Assert.Contains("interstitial ad", Application.Log);
        Assert.Equal(1, Program.Scene);
        Program.Run("wait 1");
        Assert.Equal(2, Program.Scene);
    }

    [Fact]
    public void BackButtonOpensQuitPanelAndAsksForRewardedVideo()
    {
        Program.Load(1);
        Program.Run("BackClick");
        // BackClick keeps main panel 0 open beneath quit panel 4, unlike QuitPanel below, which
        // shows 4 alone.
        Assert.Equal("0,4", OpenPanels());
        Assert.Contains("rewarded video", Application.Log);
    }

    [Fact]
    public void SoundClickMutesAndUnmutes()
    {
        Program.Load(1);
        Program.Run("SoundClick");
        Assert.True(AudioListener.pause);
        Assert.Same(Menu.Sounds[1], Menu.Sound1.GetComponent<Image>().sprite);
        // IsSound 1 goes with muted and sprite 1; unmuting goes back to 0 and sprite 0.
        Assert.Equal(1, PlayerPrefs.GetInt("IsSound"));
        Program.Run("SoundClick");
        Assert.False(AudioListener.pause);
        Assert.Same(Menu.Sounds[0], Menu.Sound1.GetComponent<Image>().sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("IsSound"));
    }

    [Fact]
    public void LinksOpenTheirStoreAddresses()
    {
        Program.Load(1);
        Program.Run("Linkar");
        Program.Run("Link2");
        Program.Run("RateUs");
        // Compares, in the order logged, the part of each url after the id prefix.
        Assert.Equal(new[] { "app1", "app2", "app3" }, Application.Log.Where(e => e.StartsWith("url ")).Select(e => e.Split("id=com.example.")[1]));
    }

    [Fact]
    public void QuitPanelNoAndYes()
    {
        Program.Load(1);
        Program.Run("QuitPanel");
        Assert.Equal("4", OpenPanels());
        Assert.Contains("rewarded video", Application.Log);
        Program.Run("QuitNo");
        Assert.Equal("0", OpenPanels());
        Assert.DoesNotContain("quit", Application.Log);
        Program.Run("QuitYes");
        Assert.Contains("quit", Application.Log);
    }

    [Fact]
    public void LevelSetupActivatesEndPointOrTrailerAndPlacesPlayer()
    {
        Play(4);
        // Level 4 turns on only end point 1, with its BoxCollider enabled and the others'
        // disabled, and no trailer; the map target goes to SpawnPoints[1], at (200, 0, 0).
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, Player.EndPoint.Length).Where(i => Player.EndPoint[i].activeSelf));
        Assert.True(Player.EndPoint[1].GetComponent<BoxCollider>().enabled);
        Assert.False(Player.EndPoint[0].GetComponent<BoxCollider>().enabled);
        Assert.DoesNotContain(Player.DummyTrailer, t => t.activeSelf);
        Assert.Equal(Player.SpawnPoints[1].position, Player.MapTarget.position);
        // Level 3 turns on trailer 1 and no end point; the truck is at SpawnPoints[0], (100, 0,
        // 0), and the map target at the trailer, (0, 0, 200).
        Play(3);
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, Player.DummyTrailer.Length).Where(i => Player.DummyTrailer[i].activeSelf));
        Assert.DoesNotContain(Player.EndPoint, e => e.activeSelf);
        Assert.Equal(Player.SpawnPoints[0].position, Player.transform.position);
        Assert.Equal(Player.DummyTrailer[1].transform.position, Player.MapTarget.position);
    }

    [Fact]
    public void TrailerConnectedCompletesTheMissionAndUnlocksNextLevel()
    {
        Play(1);
        Program.Run("IsTrailerConnected");
        Assert.True(PlayerManager.IsMissionComplete);
        Assert.True(MissionCompleted.IsMissionAchieved);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsCompleted"));
        PlayerPrefs.SetInt("LevelsCompleted", 3);
        // A fresh level clears IsMissionComplete and, with nothing completed, leaves
        // LevelsCompleted at 3.
        Play(3);
        Assert.False(PlayerManager.IsMissionComplete);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void TruckReachingEndPointCompletesTheMission()
    {
        PlayerPrefs.SetInt("LevelsCompleted", 2);
        Play(2);
        // The host finds the truck's Body collider by its root's MainTruck tag and sends it to the
        // trigger of the active end point.
        Program.Run("enter MainTruck");
        Assert.True(MissionCompleted.IsMissionAchieved);
        Assert.True(PlayerManager.IsMissionComplete);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void StartAppBackKeyShowsTheLoadedAdThenQuits()
    {
        Play(1);
        Assert.Contains("startapp ad loaded", Application.Log);
        // The first escape shows the loaded ad and does not quit; the second finds no loaded ad,
        // so the game quits.
        Program.Run("escape");
        Assert.Contains("startapp ad shown", Application.Log);
        Assert.DoesNotContain("quit", Application.Log);
        Program.Run("escape");
        Assert.Contains("quit", Application.Log);
    }
}

public class RuleTests : HostTest
{
    [Fact]
    public void BoughtInappButtonsHideAndRemoveAdsStopsEveryAd()
    {
        // Each of the three taps below asks for an ad when ads are not removed, as the GameTests
        // show.
        PlayerPrefs.SetInt("removeads", 1);
        PlayerPrefs.SetInt("LevelsCompleted", 20);
        Program.Load(1);
        Assert.DoesNotContain(Program.Inapp.inapp, b => b.activeSelf);
        Program.Run("BackClick");
        Program.Run("QuitPanel");
        Program.Run("LevelSelection 1");
        Assert.DoesNotContain("interstitial ad", Application.Log);
        Assert.DoesNotContain("rewarded video", Application.Log);
    }

    [Fact]
    public void NextMissionOpensModeSelectionOnceAndIsCleared()
    {
        // The flag opens mode selection at menu Start and is reset to 0, so the next menu start
        // shows the main panel.
        PlayerPrefs.SetInt("NextMission", 1);
        Program.Load(1);
        Assert.Equal("1", OpenPanels());
        Assert.Equal(0, PlayerPrefs.GetInt("NextMission"));
        Program.Load(1);
        Assert.Equal("0", OpenPanels());
    }

    [Fact]
    public void MissionCompletesOnceAndReplayUnlocksNothing()
    {
        Play(1);
        Program.Run("IsTrailerConnected");
        // The extra 64 frames check that LevelsCompleted was raised only once, staying at 2.
        Program.Run("wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsCompleted"));
        PlayerPrefs.SetInt("LevelsCompleted", 5);
        Play(2);
        // Level start clears IsMissionAchieved; finishing level 2 while LevelsCompleted is 5
        // completes the mission but unlocks nothing.
        Assert.False(MissionCompleted.IsMissionAchieved);
        Program.Run("enter MainTruck");
        Assert.True(PlayerManager.IsMissionComplete);
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void EndPointIgnoresWhatIsNotTheTruck()
    {
        Play(2);
        // The host makes a new collider tagged Enemy, which the end point must ignore.
        Program.Run("enter Enemy");
        Assert.False(MissionCompleted.IsMissionAchieved);
        Assert.False(PlayerManager.IsMissionComplete);
    }

    [Fact]
    public void EscapeTakesEachBackBranch()
    {
        // Walks the back key through each menu state: main to quit panel and back, level selection
        // (2) to mode selection (1) to main, and panel 3 alone to main.
        Program.Load(1);
        Program.Run("escape");
        Assert.Equal("0,4", OpenPanels());
        Program.Run("escape");
        Assert.Equal("0", OpenPanels());
        Program.Run("ModeSelection 1");
        Program.Run("escape");
        Assert.Equal("1", OpenPanels());
        Program.Run("escape");
        Assert.Equal("0", OpenPanels());
        Menu.MenuPanel[0].SetActive(false);
        Menu.MenuPanel[3].SetActive(true);
        Program.Run("escape");
        Assert.Equal("0", OpenPanels());
    }

    [Fact]
    public void SoundChoiceComesBackAtNextMenuStart()
    {
        Program.Load(1);
        Program.Run("SoundClick");
        // The flag is cleared by hand so that only the next menu Start, reading IsSound, can
        // restore mute.
        AudioListener.pause = false;
        Program.Load(1);
        Assert.True(AudioListener.pause);
        Assert.Same(Menu.Sounds[1], Menu.Sound1.GetComponent<Image>().sprite);
    }
}
