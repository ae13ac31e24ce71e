/*
 * Drives the cake-stacking game (scene 0) and the stack game (scene 1) through a headless engine.
 * The constructor starts each test from scene 0. Tests issue text commands through Program.Run and
 * advance time frame by frame with Engine.Frame. They check scene objects, the text screen from
 * Program.Screen, PlayerPrefs and the Android calls logged by AndroidJavaObject. Tests share
 * static singletons and that call log, and the assembly attribute runs them one at a time. Wait,
 * Until and DropAt turn timing into whole frames, so the asserted times hold only to within a
 * frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays scene 0 (or 1) as example/ lays it out, through the lines that the start command takes.
public class GameTests
{
    /// <summary>
    /// These properties read the singletons on every access, so they follow whatever instance is
    /// current, for example after Program.Start runs again.
    /// </summary>
    static CakeGameManager Game => CakeGameManager.instance;
    static HookContrller Hook => Game.hook;
    /// <summary>
    /// Several tests compare this shared log as a whole sequence, so the constructor clears it.
    /// </summary>
    static System.Collections.Generic.List<string> Calls => AndroidJavaObject.calls;

    // a quiet scene 0: the menu open, the splash gone, no calls recorded
    public GameTests()
    {
        // The settings are written before Program.Start so the scene starts from them; xUnit
        // builds a new instance per test, which resets anything an earlier test changed, such as
        // IsPlaySound.
        PlayerPrefs.SetInt("IsPlaySound", 1);
        KeyWord.instance.isAgain = false;
        KeyWord.instance.adShow = "1";
        Program.Start();
        // One second outlasts the splash timing checked in the start test (HideSplash by 0.6 s),
        // so clearing afterwards leaves only calls made by the test itself.
        Wait(1);
        Calls.Clear();
    }

    static void Wait(float seconds)
    {
        // Seconds are rounded to whole frames; if frameTime were 0.02, Wait(0.52f) would run 26
        // frames, and Wait(0) runs none.
        for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++) Engine.Frame();
    }

    static void Until(Func<bool> condition)
    {
        // Runs at most 5000 frames and stops as soon as the condition holds; the condition is
        // evaluated once more for the assert, which fails the test if it never became true.
        for (int i = 0; i < 5000 && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a panel that exists but is inactive counts
    /// as closed.
    /// </summary>
    static bool Open(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Returns the single screen line beginning with the panel name and a colon, or null when there
    /// is none; two matching lines make SingleOrDefault throw.
    /// </summary>
    static string Text(string panel) => Program.Screen().Split('\n').SingleOrDefault(l => l.StartsWith(panel + ":"));

    static void StartGame() => Program.Run("send MenuPanel StartCakeGameButton");

    // clicks on the frame after the swinging hook stands at x
    static void DropAt(float x)
    {
        // The comparison is exact, so this relies on the swing landing exactly on the drop
        // position, as the swing test shows for ±1.5.
        Until(() => Game.gamestate == CakeGameManager.GameState.Game && Hook.transform.localPosition.x == x);
        Program.Run("click");
    }

    static void Lose()
    {
        // The first cake lands at the right end and the second is released at the left end, 3
        // units away; the revival tests use this as the losing move.
        StartGame();
        DropAt(1.5f);
        DropAt(-1.5f);
    }

    [Fact]
    public void Start_OpensMenuPlaysMusicAndHidesSplash()
    {
        // Starting again measures the splash from a fresh start: it is still open with no call at
        // 0.5 s, and HideSplash is called by 0.6 s.
        Program.Start();
        Assert.True(Open("MenuPanel") && !Open("GamePanel"));
        Assert.True(Game.audio.isPlaying);
        Wait(0.5f);
        Assert.True(Open("Splash"));
        Assert.Empty(Calls);
        Wait(0.1f);
        Assert.Equal(new[] { "HideSplash()" }, Calls);
        Assert.False(Open("Splash"));
    }

    [Fact]
    public void SoundButton_TogglesMusicSpriteAndSettingWhichAReloadKeeps()
    {
        // The setting is checked on the screen text, the button sprite and PlayerPrefs, and a
        // reload through Program.Start must keep it off.
        Program.Run("send MenuPanel OnSoundButtonClick");
        Assert.Contains("music off", Program.Screen());
        Assert.Equal("MenuPanel: SoundButton off", Text("MenuPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsPlaySound", 1));
        Program.Start();
        Assert.Contains("music off", Program.Screen());
        Assert.Equal("MenuPanel: SoundButton off", Text("MenuPanel"));
        Program.Run("send MenuPanel OnSoundButtonClick");
        Assert.Contains("music on", Program.Screen());
        Assert.Equal("MenuPanel: SoundButton on", Text("MenuPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsPlaySound", 0));
    }

    [Fact]
    public void StartCakeGame_ShowsBannerHangsCakeLowersAndSwingsHook()
    {
        StartGame();
        Assert.Equal(new[] { "showBannerStatic()" }, Calls);
        Assert.True(Open("GamePanel") && !Open("MenuPanel"));
        // The new cake already hangs from the spawn point before the hook finishes lowering into
        // Game state.
        Assert.Same(Hook.spawnPoint, Hook.cake.transform.parent);
        Until(() => Game.gamestate == CakeGameManager.GameState.Game);
        Assert.Equal(7.5f, Hook.transform.localPosition.y);
        // min and max start at 0, so the check only passes if the hook reaches both -1.5 and 1.5
        // within 200 frames.
        float min = 0, max = 0;
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            min = Math.Min(min, Hook.transform.localPosition.x);
            max = Math.Max(max, Hook.transform.localPosition.x);
        }
        Assert.Equal((-1.5f, 1.5f), (min, max));
    }

    [Fact]
    public void DroppedCakesStackCountFloorsAndRaiseCamera()
    {
        StartGame();
        for (int i = 0; i < 5; i++)
        {
            // Each drop pauses play until the cake lands. The camera stays at 7.2 through the
            // first five pauses and is at 7.8 once play resumes, so it rises only after the fifth
            // landing.
            DropAt(1.5f);
            Assert.Equal(CakeGameManager.GameState.Pause, Game.gamestate);
            Until(() => Text("GamePanel") == "GamePanel: FloorNumber " + (i + 1));
            Assert.Equal(7.2f, CakeCameraManager.instance.transform.position.y, 3);
        }
        Until(() => Game.gamestate == CakeGameManager.GameState.Game);
        Assert.Equal(7.8f, CakeCameraManager.instance.transform.position.y, 3);
        // The last screen line gives x and y per cake: each cake stands 1.7 above the one below,
        // from 1.00 to 1.00 + 4 × 1.7 = 7.80.
        Assert.Equal("cakes: 1.50 1.00 | 1.50 2.70 | 1.50 4.40 | 1.50 6.10 | 1.50 7.80", Program.Screen().Split('\n').Last());
        Assert.Same(Hook.spawnPoint, Hook.cake.transform.parent);
    }

    [Fact]
    public void EscapeCallsBackInMenuAndReloadsMenuInGame()
    {
        // In the menu, Escape goes to the Android side as onPressBack; in a game it closes the
        // banner and reloads the menu instead.
        Program.Run("key Escape");
        Assert.Equal(new[] { "onPressBack()" }, Calls);
        StartGame();
        Until(() => Game.gamestate == CakeGameManager.GameState.Game);
        Program.Run("key Escape");
        Assert.Equal("closeBannerStatic()", Calls.Last());
        Assert.True(Open("MenuPanel") && !Open("GamePanel"));
        Assert.Equal(CakeGameManager.GameState.Menu, Game.gamestate);
    }

    [Fact]
    public void W_RaisesHookAndPausesGame()
    {
        StartGame();
        Until(() => Game.gamestate == CakeGameManager.GameState.Game);
        Program.Run("key W");
        Wait(2);
        Assert.Equal(CakeGameManager.GameState.Pause, Game.gamestate);
        // W lifts the hook to y 11 within two seconds and pauses play, which also freezes its x.
        Assert.Equal(11f, Hook.transform.localPosition.y);
        float x = Hook.transform.localPosition.x;
        Wait(1);
        Assert.Equal(x, Hook.transform.localPosition.x);
    }

    [Fact]
    public void CakeBesideTowerFallsEndsRoundAndOpensRevivalAfterJudgeTimeAndASecond()
    {
        Lose();
        Until(() => Game.gamestate == CakeGameManager.GameState.GameOver);
        // The revival panel opens between 2.48 and 2.52 s after GameOver. The fallen cake ends at
        // y 1, the height of the bottom cake.
        Wait(2.48f);
        Assert.False(Open("RevivalPanel"));
        Wait(0.04f);
        Assert.Equal("RevivalPanel: RevivalButton video, Countdown 5", Text("RevivalPanel"));
        Assert.Equal(1, Game.revivalNumber);
        Assert.Equal(1f, CakeManager.instance.cakeList[1].transform.position.y, 3);
    }

    [Fact]
    public void ADRevival_RemovesTopTwoResetsCameraAndStartsAgain()
    {
        StartGame();
        // Six cakes stack and the seventh misses. Removing the top two of the seven leaves five,
        // giving the same floors, camera height and layout as the five-drop test.
        for (int i = 0; i < 6; i++) DropAt(1.5f);
        DropAt(-1.5f);
        Until(() => Open("RevivalPanel"));
        Assert.Equal(11.2f, CakeCameraManager.instance.transform.position.y, 3);
        Program.Run("send RevivalPanel ADRevival");
        Assert.Equal(new[] { "showVideoStatic()", "showBannerStatic()" }, Calls.Where(c => c.StartsWith("show")).TakeLast(2));
        Until(() => Game.gamestate == CakeGameManager.GameState.Game);
        Assert.Equal("GamePanel: FloorNumber 5", Text("GamePanel"));
        Assert.Equal(7.8f, CakeCameraManager.instance.transform.position.y, 3);
        Assert.Equal("cakes: 1.50 1.00 | 1.50 2.70 | 1.50 4.40 | 1.50 6.10 | 1.50 7.80", Program.Screen().Split('\n').Last());
        Assert.Same(Hook.spawnPoint, Hook.cake.transform.parent);
    }

    [Theory]
    [InlineData("close")]
    [InlineData("countdown")]
    [InlineData("no revivals")]
    public void DecliningOrNoRevivalLeftShowsInterstitialAndGameOverPanel(string how)
    {
        Lose();
        // Zeroing revivalNumber right after the losing drop makes the round go straight to the
        // game-over panel without offering revival.
        if (how == "no revivals") Game.revivalNumber = 0;
        else Until(() => Open("RevivalPanel"));
        if (how == "close") Program.Run("send RevivalPanel CloseButton");
        if (how == "countdown")
        {
            // When left alone, the revival countdown must not open the game-over panel before 4.9
            // s.
            Wait(4.9f);
            Assert.False(Open("GameOverPanel"));
        }
        Until(() => Open("GameOverPanel"));
        Assert.False(Open("RevivalPanel"));
        Assert.Equal("showInsertStatic()", Calls.Last());
        // The floor count on the game-over panel counts both dropped cakes.
        Assert.Equal("GameOverPanel: FloorNumber 2", Text("GameOverPanel"));
    }

    [Theory]
    [InlineData("ReturnButton", "MenuPanel")]
    [InlineData("AgainButton", "GamePanel")]
    public void GameOverButtonsCloseBannerAndReloadMenuOrNewGame(string button, string panel)
    {
        Lose();
        Game.revivalNumber = 0;
        Until(() => Open("GameOverPanel"));
        Program.Run("send GameOverPanel " + button);
        // One frame lets the reload take effect. Both buttons empty cakeList, but only AgainButton
        // hangs a fresh cake on the hook.
        Engine.Frame();
        Assert.Contains("closeBannerStatic()", Calls);
        Assert.True(Open(panel));
        Assert.Empty(CakeManager.instance.cakeList);
        Assert.Equal(button == "AgainButton", Hook.cake != null);
    }

    /// <summary>
    /// Looked up by name on every access, so it finds the camera of whichever scene is loaded.
    /// </summary>
    static GameObject StackCamera => GameObject.Find("Main Camera");

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void GoToStackGame_LoadsSceneOneWhoseCameraPlaysItsSoundsWhenSoundIsOn(int isPlaySound, bool plays)
    {
        PlayerPrefs.SetInt("IsPlaySound", isPlaySound);
        Program.Run("send MenuPanel GoToStackGameButton");
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Scene one's camera carries two AudioSources; the first is not playing and the second
        // plays only when IsPlaySound is 1.
        Assert.Equal(new[] { false, plays }, StackCamera.GetComponent<Camera>().GetComponents<AudioSource>().Select(s => s.isPlaying));
    }

    [Fact]
    public void StackCamera_FollowsPlayerThenWidensInGameOverAndReturnsToMenu()
    {
        Program.Run("send MenuPanel GoToStackGameButton");
        Engine.Frame();
        // With the player at y 3, the camera settles at y 7.5 within three seconds.
        GameObject.Find("Player").transform.position = new Vector3(0, 3, 0);
        Wait(3);
        Assert.Equal(7.5f, StackCamera.transform.position.y, 2);
        ScoreManager.Instance.stepNumber = 20;
        GameStatusManager.Instance.gameState = GameStatusManager.GameState.GAMEOVER;
        var camera = StackCamera.GetComponent<Camera>();
        // After the state change, the size reaches 10.4 between 0.52 and 0.54 s and holds. Scene 0
        // returns between 2.02 and 2.04 s, that is 0.52 + 0.02 + 1.48 = 2.02 and then 0.02 more.
        Wait(0.52f);
        Assert.Equal(10.2f, camera.orthographicSize, 3);
        Wait(0.02f);
        Assert.Equal(10.4f, camera.orthographicSize, 3);
        Wait(1.48f);
        Assert.Equal(10.4f, camera.orthographicSize, 3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Wait(0.02f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Open("MenuPanel"));
    }

    [Fact]
    public void PerfectSprite_FadesFromOpaqueUntilClear()
    {
        Program.Run("send MenuPanel GoToStackGameButton");
        var sprite = GameObject.Find("Perfect").GetComponent<SpriteRenderer>();
        Wait(0.5f);
        // Alpha is 0.5 after half a second, so the sprite loses about one unit per second. The
        // later range allows a small overshoot below zero.
        Assert.Equal(0.5f, sprite.color.a, 3);
        Wait(1);
        Assert.InRange(sprite.color.a, -0.02f, 0f);
        Assert.Contains("perfect alpha", Program.Screen());
    }

    [Fact]
    public void SdkManagerAdAndBackCallsReachActivityUnderTheirJavaNames()
    {
        // Each SDK_Manager method forwards a single call, and the call log must match this order
        // exactly.
        foreach (var name in new[] { "ShowBanner", "ShowInsert", "ShowNative", "ShowNativeHall", "ShowVideoStatic", "CloseBanner", "OnPressBack" })
            Program.Run("send SDK_Manager " + name);
        Assert.Equal(new[] { "showBannerStatic()", "showInsertStatic()", "showNativeStatic()", "showNativeHallStatic()",
            "showVideoStatic()", "closeBannerStatic()", "onPressBack()" }, Calls);
    }

    [Fact]
    public void SdkManagerLoginFlagEventAndPaymentReachActivityWithTheirArguments()
    {
        Program.Run("send SDK_Manager Login");
        Program.Run("send SDK_Manager GetModuleFlag");
        Program.Run("send SDK_Manager SendEvent level_up");
        // PayPlatform is called directly because it takes five arguments, which appear in the log
        // in the same order.
        SDK_Manager.instance.PayPlatform("order1", "cake", "p", 600, 1);
        Assert.Equal(new[] { "login()", "getModuleFlag()", "sendEvent(level_up)", "payPlatform(order1, cake, p, 600, 1)" }, Calls);
    }

    [Theory]
    [InlineData("0", "free")]
    [InlineData("1", "video")]
    public void AndroidSwitchesSetRevivalSpriteAndAdFlag(string isOrNot, string sprite)
    {
        // IsShowADButton stores its argument in KeyWord.isShowOrNot, and IsADButton then decides
        // the revival sprite: "0" gives free and "1" gives video.
        Program.Run("send SDK_Manager IsShowADButton " + isOrNot);
        Assert.Equal(isOrNot, KeyWord.instance.isShowOrNot);
        Program.Run("send SDK_Manager IsADButton " + isOrNot);
        Lose();
        Until(() => Open("RevivalPanel"));
        Assert.StartsWith("RevivalPanel: RevivalButton " + sprite + ",", Text("RevivalPanel"));
    }
}
