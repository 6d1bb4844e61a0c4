/*
 * Drives the game through Play's scene builders and the engine in UnityEngine.cs. Open resets
 * shared state and builds a scene, and each test then steps time with Engine.Frame and Engine.Run,
 * acts through Play.Send as a typed command would, and checks what the scripts logged or which
 * objects are active. Time moves in 1/64 s frames, so Run(S) covers S rounded up to a whole frame.
 * The Engine lists, static instances, Time.timeScale and the prefs file are shared by every test,
 * which is why the tests run one at a time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job in ../shared/JOBS.md, then the rules they rest on. Scenes come from the host's
/// builders in examples/Play, and every test starts from wiped prefs.
/// </summary>
public class JobTests
{
    /// <summary>Builds Splash (so ADManager wakes), then the scene, which wakes in the next frame.</summary>
    static void Open(string scene, int level = 1, int ggtype = 1)
    {
        Preferences.Instance.Reset();
        Preferences.Instance.Level = level;
        // A pause or a game over in an earlier test can leave timeScale at 0, which would freeze
        // every later wait.
        Time.timeScale = 1;
        Play.ggtype = ggtype;
        Play.Register();
        SceneManager.LoadScene("Splash");
        Engine.Frame(0);
        // ADManager wakes during the next Frame(0), before that frame ends by switching to the
        // requested scene. That scene's own scripts wake in the test's first frame after Open.
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
    }

    /// <summary>
    /// Returns the first matching component on any active object, so a component on an inactive
    /// object is not found.
    /// </summary>
    static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// An object counts as shown only if it and every parent are active.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Debug.Log and AudioSource both write to the console, so swapping Console.Out catches
    /// everything one message logs, including toasts, ad lines and clip names.
    /// </summary>
    static string Log(string obj, string method, object value = null)
    {
        var log = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        Play.Send(GameObject.Find(obj), method, value);
        System.Console.SetOut(console);
        return log.ToString();
    }

    /// <summary>
    /// Levels are 1-based here, so level 1 is Levels[0].
    /// </summary>
    static Transform LevelButton(int level, string child) => Get<LevelSelection>().Levels[level - 1].transform.Find(child);

    [Fact]
    public void SplashLoadsMainMenuAfterOneSecond()
    {
        Open("Splash");
        // Run(0.9) is 58 frames, or 0.90625 s, which is still before the switch. Run(0.2) adds 13
        // frames to reach 1.109 s.
        Engine.Run(0.9f);
        Assert.Equal("Splash", Engine.Scene);
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Fact]
    public void LevelGridOpensUnlockedAndKeyedLevels()
    {
        Open("MainMenu");
        // These values are set after the scene is built but before its scripts wake in the next
        // frame, so the scripts read them.
        Preferences.Instance.UnlockLevel = 1;
        PlayerPrefs.SetInt("level4", 1);
        Engine.Frame(0);
        foreach (var level in new[] { 1, 2, 4 })
        {
            Assert.False(LevelButton(level, "_lock").gameObject.activeSelf);
            Assert.False(LevelButton(level, "video").gameObject.activeSelf);
            Assert.Equal("关卡\n" + level, LevelButton(level, "Text1").GetComponent<Text>().text);
        }
        Assert.True(LevelButton(3, "_lock").gameObject.activeSelf);
        Assert.True(LevelButton(3, "video").gameObject.activeSelf);
        Assert.False(LevelButton(3, "Text").gameObject.activeSelf);
    }

    [Fact]
    public void LevelGridHidesEveryBadgeWithAdsOff()
    {
        // ggtype 0 travels from Open through Play.ggtype into ADManager when Splash is built.
        Open("MainMenu", ggtype: 0);
        Engine.Frame(0);
        Assert.True(LevelButton(3, "_lock").gameObject.activeSelf);
        Assert.False(LevelButton(3, "video").gameObject.activeSelf);
    }

    [Fact]
    public void PressLevelOneStartsItWithoutAKey()
    {
        Open("MainMenu", level: 7);
        Engine.Frame(0);
        // The only clip named btnClick is the canvas's. LoadScene takes effect at the end of the
        // next frame, hence the Frame before the scene is checked.
        Assert.Contains("btnClick", Log("LevelSelection", "PressLevel", 1));
        Engine.Frame(0);
        Assert.Equal(1, Preferences.Instance.Level);
        Assert.Equal("Loading", Engine.Scene);
    }

    [Fact]
    public void VideoUnlocksALockedLevelThatThenStarts()
    {
        Open("MainMenu");
        Engine.Frame(0);
        // ADManager.showVideo calls onVideoShow and then onVideoComplete at once, so the level is
        // unlocked and relabelled within this one message.
        Assert.Contains("toast: 完整观看视频，解锁关卡", Log("LevelSelection", "PressLevel", 5));
        Assert.Equal(1, PlayerPrefs.GetInt("level5"));
        Assert.False(LevelButton(5, "_lock").gameObject.activeSelf);
        Assert.Equal("关卡\n5", LevelButton(5, "Text").GetComponent<Text>().text);
        // No value is given, so the int index parameter receives null, which reflection passes as
        // 0.
        Assert.Contains("toast: 广告拉取中，请稍后再试", Log("LevelSelection", "onVideoFailed"));
        Assert.Contains("toast: 未能完整观看视频，无法解锁关卡", Log("LevelSelection", "onVideoClose"));
        // With level5 stored, the same press now starts the level.
        Log("LevelSelection", "PressLevel", 5);
        Engine.Frame(0);
        Assert.Equal(5, Preferences.Instance.Level);
        Assert.Equal("Loading", Engine.Scene);
    }

    [Fact]
    public void LockedLevelStaysLockedWithAdsOff()
    {
        Open("MainMenu", ggtype: 0);
        Engine.Frame(0);
        Log("LevelSelection", "PressLevel", 5);
        Engine.Frame(0);
        // GetInt returns its default of 0 for a key that was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("level5"));
        Assert.True(LevelButton(5, "_lock").gameObject.activeSelf);
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Fact]
    public void LoadingFillsTheBarThenActivatesGamePlay()
    {
        Open("Loading");
        // Run(2) is exactly 128 frames, and Run(1) adds 64 more.
        Engine.Run(2);
        var fill = Get<Loading>().fillImag.fillAmount;
        Assert.InRange(fill, 0.1f, 0.9f);
        Assert.Equal("Loading", Engine.Scene);
        Engine.Run(1);
        Assert.Equal("GamePlay", Engine.Scene);
    }

    [Fact]
    public void PressPlayerSwapsThePanels()
    {
        Open("MainMenu");
        Engine.Frame(0);
        // The panels swap within the call itself, so no frame is needed before the checks.
        Log("PlayerSelection", "PressPlayer", 1);
        Assert.False(Shown("dailPlayerSelection"));
        Assert.True(Shown("loading"));
    }

    [Fact]
    public void LevelSetupPicksObjectSpawnAndMission()
    {
        Open("GamePlay", level: 23);
        // skybox and timeScale are set before the wake frame, so the asserts below show that the
        // level setup changed them.
        RenderSettings.skybox = null;
        Time.timeScale = 0;
        // Run(0.1) is 7 frames, and while timeScale is 0 they carry no time.
        Engine.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        // Levels[2] is the object named Level3.
        Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(Get<LevelManager>().Levels[..4], l => l.activeSelf));
        // x 20 is playerPos3, at index 2 (10·2).
        Assert.Equal(20, GameObject.Find("Player").transform.position.x);
        Assert.Equal("Mission statement 3", Get<Set_Player>().missionTxt.text);
        Assert.Equal("nightMode", RenderSettings.skybox.name);
        Assert.Equal(0.1f, Get<MissionAI>().dirLight.intensity);
        Assert.Equal("23", Get<GameManager>().levelNoText.text);
        Assert.True(Shown("pnWait2") && Shown("msnPanel"));
        // Run(3.6) is 231 frames, for 3.719 s in all. Run(3.5) adds 224 frames, for 7.219 s.
        Engine.Run(3.6f);
        Assert.False(Shown("pnWait2"));
        Assert.True(Shown("msnPanel"));
        Engine.Run(3.5f);
        Assert.False(Shown("msnPanel"));
    }

    [Fact]
    public void LevelSetupWrapsMultiplesOfTwentyAndTen()
    {
        Open("GamePlay", level: 20);
        Engine.Frame(0);
        Assert.True(Get<LevelManager>().Levels[19].activeSelf);
        // x 90 is playerPos10, the last spawn point.
        Assert.Equal(90, GameObject.Find("Player").transform.position.x);
        Assert.Equal("Mission statement 20", Get<Set_Player>().missionTxt.text);
    }

    [Fact]
    public void TestingModeActivatesTestLevel()
    {
        Open("GamePlay", level: 3);
        // This is set between building and waking, so LevelManager's first Awake or Start already
        // sees testing mode.
        Get<LevelManager>().isTesting = true;
        Get<LevelManager>().TestLevel = 5;
        Engine.Frame(0);
        Assert.True(Get<LevelManager>().Levels[4].activeSelf);
        Assert.False(Get<LevelManager>().Levels[2].activeSelf);
    }

    [Fact]
    public void CountdownShowsMinutesAndEndsTheGame()
    {
        Open("GamePlay", level: 21);
        Engine.Run(0.5f);
        // Run(0.5) is 32 frames, exactly 0.5 s. Run(119.6) adds 7655 frames and ends at about
        // 120.11 s, just past two minutes.
        Assert.Equal("1:59", Get<GameManager>().m_text.text);
        Engine.Run(119.6f);
        Assert.True(Shown("dailGameOver"));
    }

    [Fact]
    public void CompletedLevelStopsTheCountdown()
    {
        Open("GamePlay", level: 21);
        Engine.Frame(0);
        // Play.Send passes the Player's Collider in place of any value.
        Log("LevelComplete", "OnTriggerEnter");
        Engine.Run(1.5f);
        Assert.Equal(120, Get<GameManager>().m_leftTime);
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        Open("GamePlay");
        Engine.Frame(0);
        // The pause and its ads happen within the call, so no frame runs before the checks.
        var log = Log("GameManager", "BtnPause");
        Assert.Contains("ad: interstitial", log);
        Assert.Contains("ad: banner", log);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("dailPause") && !Shown("dailGamePlay"));
        Log("GameManager", "BtnResume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(!Shown("dailPause") && Shown("dailGamePlay"));
    }

    [Fact]
    public void GameOverShowsTheDialogThenStopsTimeAndReplays()
    {
        Open("GamePlay");
        Engine.Frame(0);
        var log = Log("PlayerHealth", "DamageHealth", 150);
        Assert.Contains("ad: interstitial", log);
        Assert.True(Shown("dailGameOver") && !Shown("dailGamePlay"));
        Assert.DoesNotContain("Game Over", Log("PlayerHealth", "DamageHealth", 10));
        // Run(1.9) ends at 1.906 s and Run(0.2) at 2.109 s after the game over, so time stops
        // between the two.
        Engine.Run(1.9f);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.2f);
        Assert.Equal(0, Time.timeScale);
        Log("GameManager", "BtnReplay");
        Engine.Frame(0);
        Engine.Frame(0);
        Assert.False(Shown("dailGameOver"));
        Assert.Contains("ad: banner", Log("GameManager", "BtnMainMenu"));
        Engine.Frame(0);
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Fact]
    public void CarDamageEndsTheGameAtZero()
    {
        Open("GamePlay");
        Engine.Frame(0);
        Log("GameManager", "DamagingCar", 0.5f);
        Assert.False(Shown("dailGameOver"));
        Log("GameManager", "DamagingCar", 0.5f);
        Assert.True(Shown("dailGameOver"));
    }

    [Fact]
    public void FinishZoneCompletesTheLevelAndNextMovesOn()
    {
        Open("GamePlay", level: 3);
        Engine.Frame(0);
        Log("LevelComplete", "OnTriggerEnter");
        // LevelComplete's object is a child of Finish, which holds this Animator and MeshRenderer.
        Assert.False(GameObject.Find("Finish").GetComponent<Animator>().enabled);
        Assert.False(GameObject.Find("Finish").GetComponent<MeshRenderer>().enabled);
        Assert.True(Shown("dialLevelComplete") && Shown("nextBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("level4"));
        // 2.1 s is 135 frames, or 2.109 s.
        Engine.Run(2.1f);
        Assert.Equal(0, Time.timeScale);
        Log("GameManager", "NextBtn");
        Engine.Frame(0);
        Assert.Equal(4, Preferences.Instance.Level);
        Assert.Equal(2, Preferences.Instance.UnlockLevel);
        Assert.Equal("Loading", Engine.Scene);
    }

    [Fact]
    public void LastLevelHasNoNextAndUnlockLevelIsCapped()
    {
        Open("GamePlay", level: 40);
        // This is set after Open's reset and before the wake frame.
        Preferences.Instance.UnlockLevel = 20;
        Engine.Frame(0);
        Log("LevelComplete", "OnTriggerEnter");
        Assert.False(Shown("nextBtn"));
        Log("GameManager", "NextBtn");
        Assert.Equal(20, Preferences.Instance.UnlockLevel);
    }

    [Fact]
    public void DelayedFinishCompletesAfterWaitForLC()
    {
        Open("GamePlay");
        Engine.Frame(0);
        Log("LevelCompleteOnTrigger", "OnTriggerEnter");
        // waitForLC is 2 from the builder, so the dialog is not up at 1.906 s and is up at 2.109
        // s.
        Engine.Run(1.9f);
        Assert.False(Shown("dialLevelComplete"));
        Engine.Run(0.2f);
        Assert.True(Shown("dialLevelComplete"));
    }

    [Fact]
    public void OxygenDrainsAndPickupRefillsUpToTheTotal()
    {
        Open("GamePlay");
        // 40 s is exactly 2560 frames. After the pickup, a revive of 14 from 94 stops at the total
        // of 100 rather than 108.
        Engine.Run(40);
        Assert.Equal(0.8f, GameObject.Find("healthImg").GetComponent<Image>().fillAmount, 3);
        Assert.Contains("pickOxygen", Log("OxygenGiver", "OnTriggerEnter"));
        Assert.Equal(94, PlayerHealth.instance.currentHealth, 3);
        Assert.False(Shown("OxygenGiver"));
        PlayerHealth.instance.ReviveHealth(14);
        Assert.Equal(100, PlayerHealth.instance.currentHealth);
    }

    [Fact]
    public void PropsOpenSwitchAndSpin()
    {
        Open("GamePlay");
        Engine.Frame(0);
        Log("OnTriggerBoxOpen", "OnTriggerEnter");
        Log("OnTriggerOpenCage", "OnTriggerEnter");
        Log("OnTrigger_GO_OnOff", "OnTriggerEnter");
        Assert.Equal("open_", GameObject.Find("box").GetComponent<Animator>().state);
        Assert.False(Get<OnTriggerBoxOpen>().GetComponent<BoxCollider>().enabled);
        Assert.False(Shown("key"));
        Assert.Equal("open_", GameObject.Find("cage").GetComponent<Animator>().state);
        Assert.False(Get<OnTriggerOpenCage>().GetComponent<BoxCollider>().enabled);
        Assert.True(Shown("enableGO") && !Shown("disableGO"));
        Assert.False(Get<OnTrigger_GO_OnOff>().disableGO[0].GetComponent<MapMarker>().isActive);
        // Run(0.2) is 13 frames and Run(1.4) is 90 more, 1.609 s in all. At 90 degrees a second,
        // that comes to about 144.8 degrees on x.
        Engine.Run(0.2f);
        Assert.True(Shown("key"));
        Assert.False(GameObject.Find("cage").GetComponent<BoxCollider>().enabled);
        Engine.Run(1.4f);
        Assert.True(GameObject.Find("cage").GetComponent<BoxCollider>().enabled);
        Assert.InRange(Get<Rotate>().transform.rotation.eulerAngles.x, 140, 150);
        Assert.Equal(0, Get<Rotate>().transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void KilledPersonShowsInTheBriefingPanelThenHides()
    {
        Open("GamePlay");
        Engine.Run(7.1f);
        Assert.Contains("siren", Log("GameManager", "SirenPlay"));
        Assert.Contains("horn", Log("GameManager", "HornPlay"));
        Assert.Contains("pnWait plays FadeScreen", Log("GameManager", "FadeScreen"));
        Log("GameManager", "KilledPerson");
        Assert.Equal("Oh no.. You hit a person", Get<GameManager>().gameMsgs.text);
        // gameMsgs sits under msnPanel, so this checks that the panel itself is open again.
        Assert.True(Shown("gameMsgs"));
        Engine.Run(7.1f);
        Assert.False(Shown("gameMsgs"));
    }

    [Fact]
    public void PreferencesAreReadBackOnTheNextLaunchAndResetWipesAll()
    {
        Preferences.Instance.Reset();
        Preferences.Instance.Sound = 1;
        Preferences.Instance.Level = 7;
        Preferences.Instance.UnlockLevel = 3;
        Preferences.Instance.Score = 12;
        PlayerPrefs.SetInt("level9", 1);
        // A second Preferences built through its non-public constructor stands for the next
        // launch, so its values can come only from what was stored.
        var next = (Preferences)System.Activator.CreateInstance(typeof(Preferences), true);
        Assert.Equal(new[] { 1, 7, 3, 12 }, new[] { next.Sound, next.Level, next.UnlockLevel, next.Score });
        next.Reset();
        Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { next.Sound, next.Level, next.UnlockLevel, next.Score, PlayerPrefs.GetInt("level9") });
    }

    [Fact]
    public void AdPlaceholderHidesItselfOnlyWithAdsOff()
    {
        Open("MainMenu", ggtype: 0);
        Engine.Run(0.05f);
        Assert.False(Shown("ADGGType"));
        // The second Open builds Splash again, so ADManager gets ggtype 1 again before MainMenu is
        // built.
        Open("MainMenu");
        Engine.Run(0.05f);
        Assert.True(Shown("ADGGType"));
    }
}
