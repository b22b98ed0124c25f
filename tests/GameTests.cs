/*
 * Xunit facts send command lines to Program.Run and then read back the active scene, the game's
 * static fields and the built components. Before every fact, the constructor writes the values
 * read at class load back into the writable static fields of the assemblies holding GameMaster,
 * GameObject and Program. It then calls Program.Start, which loads and builds the menu scene. Play
 * and Level are the shared paths into the hub and into level 01. Parallel runs are turned off for
 * the assembly because the facts share those fields.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the host's own line handling, as a player types it.
public class GameTests
{
    // The game keeps its state in statics: each test starts the host afresh, from their first values.
    static FieldInfo[] statics = new[] { typeof(GameMaster), typeof(GameObject), typeof(Program) }
        .SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).ToArray();
    /// <summary>
    /// Read once, before any constructor has called Start, so event fields such as
    /// SceneManager.sceneLoaded hold no handler yet and each test's Start subscribes exactly once.
    /// </summary>
    static object[] firstValues = statics.Select(f => f.GetValue(null)).ToArray();

    public GameTests()
    {
        for (int i = 0; i < statics.Length; i++)
        {
            object value = firstValues[i];
            // Value types, strings and nulls go back as they were. Any other value is replaced by
            // a new instance of its type made with its parameterless constructor, so a list such
            // as GameObject.all starts empty instead of sharing the old one.
            statics[i].SetValue(null, value is null or ValueType or string ? value : Activator.CreateInstance(value.GetType()));
        }
        // Loads _Menu and runs its first frame, as the program does at launch.
        Program.Start();
    }

    /// <summary>
    /// Each line's result is dropped and bad commands only print, so a mistyped line shows up as a
    /// later failed assertion.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, line => Program.Run(line));
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Scene() => SceneManager.GetActiveScene().name;
    static Rigidbody Player() => Get<Rigidbody>("Player");
    static string[] Canvases() => Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => c.gameObject.name).ToArray();
    /// <summary>
    /// Indices of the true entries, for example 1 and 9 on a fresh run.
    /// </summary>
    static int[] Unlocked() => Enumerable.Range(0, GameMaster.availableLevels.Length).Where(i => GameMaster.availableLevels[i]).ToArray();
    /// <summary>
    /// A speed has to be set before MGPlay leaves the menu, as the play test below shows.
    /// </summary>
    static void Play() => Run("GameMaster AdjustPlayerSpeed 10", "MenuManager MGPlay");

    static void Level()
    {
        Play();
        Run("touch PortalN1");
    }

    [Fact]
    public void MenuScreensSwitchAndCreditsSpawnOnce()
    {
        Assert.Equal(new[] { "MainMenu" }, Canvases());
        Run("MenuManager MGAchievements");
        Assert.Equal(new[] { "Achievements" }, Canvases());
        Run("MenuManager MGMainMenuReturn", "MenuManager MGChangeLog");
        Assert.Equal(new[] { "Changelog" }, Canvases());
        Run("MenuManager MGMainMenuReturn", "MenuManager MGCredits", "MenuManager MGMainMenuReturn", "MenuManager MGCredits");
        Assert.Equal(new[] { "Credits" }, Canvases());
        // Opening the credits twice still leaves 20 clones of each, not 40.
        Assert.Equal(20, Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "kaczka(Clone)"));
        Assert.Equal(20, Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "pajonk(Clone)"));
    }

    [Fact]
    public void ChangelogStepsOneEntryWithinItsEnds()
    {
        ChangelogChanger changelog = Get<ChangelogChanger>("ChangelogChanger");
        int Shown()
        {
            Assert.Equal(changelog.dates.Select(d => d.enabled), changelog.texts.Select(t => t.enabled));
            Assert.Single(changelog.dates, d => d.enabled);
            return Array.FindIndex(changelog.dates, d => d.enabled);
        }
        // Going back from the first entry stays at 0, and two forwards from 1 stop at the last
        // index, 2.
        Run("ChangelogChanger OnBack");
        Assert.Equal(0, Shown());
        Run("ChangelogChanger OnForward");
        Assert.Equal(1, Shown());
        Run("ChangelogChanger OnForward", "ChangelogChanger OnForward");
        Assert.Equal(2, Shown());
        Run("ChangelogChanger OnBack");
        Assert.Equal(1, Shown());
    }

    [Fact]
    public void SpeedFieldSetsPlayerSpeedAndANonNumberChangesNothing()
    {
        // fast does not parse, so the earlier 10 stands.
        Run("GameMaster AdjustPlayerSpeed 10", "GameMaster AdjustPlayerSpeed fast");
        Assert.Equal(10, PlayerControl.staticPlayerSpeed);
    }

    [Fact]
    public void PlayNeedsASpeedThenOpensTheHubAndCountsLevels()
    {
        Run("MenuManager MGPlay");
        Assert.Equal("_Menu", Scene());
        Assert.False(GameMenu.countTheLevel);
        Play();
        Assert.Equal("00", Scene());
        Assert.True(GameMenu.countTheLevel);
        Assert.Equal(0, GameMaster.levelCount);
    }

    [Fact]
    public void FreshRunUnlocksTheFirstLevelsAndKeepsGameMaster()
    {
        // Taken before Play, so the later check shows that the same GameMaster object lived
        // through the scene change.
        GameObject master = GameObject.Find("GameMaster");
        Play();
        Assert.True(master);
        Assert.Equal(new[] { 1, 9 }, Unlocked());
    }

    [Fact]
    public void UnlockedPortalShowsItsParticleAndOpensItsLevel()
    {
        Play();
        Assert.True(GameObject.Find("PortalN1Particle").activeSelf);
        Run("touch PortalN1");
        Assert.Equal("01", Scene());
        Assert.Equal('N', GameMaster.levelType);
        Assert.Equal(1, GameMaster.levelCount);
    }

    [Fact]
    public void LockedPortalDoesNothingAndGravityPortalOpensAGravityLevel()
    {
        Play();
        Assert.False(GameObject.Find("PortalN2Particle").activeSelf);
        // Leaving ends the contact, which would otherwise be sent again every frame while the
        // gravity portal is touched.
        Run("touch PortalN2", "leave PortalN2");
        Assert.Equal("00", Scene());
        Run("touch PortalG1");
        Assert.Equal("01G", Scene());
        Assert.Equal('G', GameMaster.levelType);
        Assert.Equal(1, GameMaster.levelCount);
    }

    [Fact]
    public void AxesPushTheBall()
    {
        Level();
        // Axis values stay held, so every frame after each line pushes the ball.
        Run("axis Horizontal 1", "axis Vertical -1", "wait 5");
        Assert.True(Player().velocity.x > 0 && Player().velocity.z < 0);
        Assert.True(Player().transform.position.x > 0);
    }

    [Fact]
    public void ReverseBlockInvertsAndSpeedUpBlockBoostsTheAxes()
    {
        Level();
        Run("touch reverseBlock", "axis Horizontal 1");
        Assert.True(Player().velocity.x < 0);
        Run("leave reverseBlock", "axis Horizontal 0");
        Assert.False(PlayerControl.reversed);
        // Velocity is cleared so that only the speed-up push is measured.
        Player().velocity = new Vector3();
        Run("touch speedUp", "axis Horizontal 1");
        Assert.Equal(0.24f, Player().velocity.x, 4);
    }

    [Fact]
    public void JumpOnlyFromAJumpBlockWithGravityOn()
    {
        Level();
        Run("key Space");
        Assert.Equal(0, Player().velocity.y);
        // Touching gravityBlock turns gravity off, so the jump block alone is not enough.
        Run("touch jumpAllowed", "touch gravityBlock", "key Space");
        Assert.Equal(0, Player().velocity.y);
        // The end block turns gravity back on while the jump block is still touched, and the jump
        // then gives an upward speed of 6.
        Run("leave gravityBlock", "touch gravityEndBlock", "key Space");
        Assert.Equal(6, Player().velocity.y, 4);
    }

    [Fact]
    public void FloatAndFallOffOnlyWithGravityOff()
    {
        Level();
        // None of these keys changes vertical speed while gravity is on.
        Run("key Space", "key Joystick1Button1", "key C", "key Joystick1Button2");
        Assert.Equal(0, Player().velocity.y);
        Run("touch gravityBlock", "key Space");
        // With gravity off, Space gives an upward speed of 1, and Joystick1Button2 below gives -1.
        Assert.Equal(1, Player().velocity.y, 4);
        Assert.False(Player().useGravity);
        Player().velocity = new Vector3();
        Run("key Joystick1Button2", "wait 1");
        Assert.Equal(-1, Player().velocity.y, 4);
    }

    [Fact]
    public void CameraKeepsItsOffsetAndLooksAtThePlayer()
    {
        Play();
        Run("axis Horizontal 1", "wait 20");
        Transform camera = GameObject.Find("MainCamera").transform;
        Vector3 offset = camera.position - Player().transform.position;
        Assert.True(Player().transform.position.x > 0);
        Assert.Equal((0f, 5f, -10f), (offset.x, offset.y, offset.z));
        // Looking along (0, -5, 10) pitches the camera down by atan(5 / 10) ≈ 26.57°; half of
        // that, 13.28°, gives x = sin ≈ 0.2298 and w = cos ≈ 0.9732.
        Assert.Equal(0.2298f, camera.rotation.x, 4);
        Assert.Equal(0.9732f, camera.rotation.w, 4);
    }

    [Fact]
    public void TouchedBlockLightsAndSpeedsUpUntilLeft()
    {
        Level();
        Assert.Equal(Color.magenta, Get<Renderer>("speedUp").material.color);
        Assert.Equal(Color.green, Get<Renderer>("fall").material.color);
        Run("touch speedUp");
        Assert.Equal(1, Get<Light>("speedUp").intensity);
        Assert.True(GroundProperties.isSpeedUp);
        Run("leave speedUp");
        Assert.Equal(0, Get<Light>("speedUp").intensity);
        Assert.False(GroundProperties.isSpeedUp);
    }

    [Fact]
    public void FallingBlockIsFreedWhenLeftAndDestroyedBelowMinusTen()
    {
        Level();
        Run("touch fall", "leave fall");
        // Every constraint bit except FreezePositionY, so the block is free to fall.
        Assert.Equal(~RigidbodyConstraints.FreezePositionY, Get<Rigidbody>("fall").constraints);
        // At -9.9 the block stays; -10 itself destroys it.
        Run("move fall 0 -9.9 0");
        Assert.True(GameObject.Find("fall"));
        Run("move fall 0 -10 0");
        Assert.Null(GameObject.Find("fall"));
    }

    [Fact]
    public void GravityBlockTurnsGravityOffAndTheEndBlockTurnsItBack()
    {
        Level();
        ParticleSystem particles = Get<ParticleSystem>("gravityEndBlock");
        Assert.Equal(Color.red, Get<Renderer>("gravityEndBlock").material.color);
        Run("touch gravityBlock", "leave gravityBlock");
        Assert.False(GroundProperties.gravityOn);
        Assert.True(particles.emission.enabled);
        Run("touch gravityEndBlock");
        Assert.True(GroundProperties.gravityOn);
        Assert.False(particles.emission.enabled);
        Assert.True(Player().useGravity);
    }

    [Fact]
    public void BlockWithTwoKindsTakesTheLaterColour()
    {
        Level();
        GameObject block = new GameObject("fallingKiller");
        block.AddComponent<Light>();
        block.AddComponent<ParticleSystem>();
        block.AddComponent<Rigidbody>();
        Renderer renderer = block.AddComponent<Renderer>();
        GroundProperties ground = block.AddComponent<GroundProperties>();
        ground.fall = ground.killerBlock = true;
        // One frame gives the new component its Start.
        Run("wait 1");
        Assert.Equal(new Color(1, 2.5f, 1, 1.4f), renderer.material.color);
    }

    [Fact]
    public void TransportBlockSwingsBetweenItsEndPoints()
    {
        Level();
        Run("wait 7");
        Vector3 position = GameObject.Find("transportBlock").transform.position;
        // Time.time is read back instead of counted, since frames added by scene loads vary the
        // elapsed time; with the far end at 8, the block's x runs between 0 and 8.
        Assert.Equal(8 * (MathF.Sin(2.5f * Time.time) + 1) / 2, position.x, 4);
        Assert.Equal(4, position.z);
    }

    [Fact]
    public void InfoBlockShowsItsTextInThePanelUntilLeft()
    {
        Level();
        GameObject panel = GameObject.Find("InfoPanel");
        Assert.False(panel.activeSelf);
        Run("touch infoBlock");
        Assert.True(panel.activeSelf);
        Assert.Equal(Get<GroundProperties>("infoBlock").infoText, Get<Text>("InfoPanel").text);
        Run("leave infoBlock");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PickupAddsAPointAndIsRemoved()
    {
        Level();
        Run("enter Pickup1");
        Assert.Equal(1, ScoreAddit.sceneScore);
        Assert.Null(GameObject.Find("Pickup1"));
    }

    [Fact]
    public void EndBlockBanksTheScoreAndOpensTheNextLevel()
    {
        Level();
        Run("enter Pickup1", "touch EndBlock");
        Assert.Equal("02", Scene());
        Assert.Equal(1, ScoreAddit.gameScore);
        Assert.Equal(0, ScoreAddit.sceneScore);
        // Finishing level 1 unlocks index 2 beside the first run's 1 and 9.
        Assert.Equal(new[] { 1, 2, 9 }, Unlocked());
    }

    [Fact]
    public void EndBlockIsIgnoredWithGravityOff()
    {
        Level();
        Run("touch gravityBlock", "leave gravityBlock", "touch EndBlock");
        Assert.Equal("01", Scene());
    }

    [Fact]
    public void FinishingTheLastNormalAndGravityLevelsReturnsToTheHub()
    {
        Level();
        // Level 01 is already open, so easyLevelAmount end blocks finish every normal level, and
        // the last one sends the player to the hub.
        for (int i = 0; i < GameMaster.easyLevelAmount; i++)
        {
            Run("touch EndBlock");
        }
        Assert.Equal(("00", 'H', 0), (Scene(), GameMaster.levelType, GameMaster.levelCount));
        Run("touch PortalG1");
        for (int i = 0; i < GameMaster.gravityLevelAmount; i++)
        {
            Run("touch EndBlock");
        }
        Assert.Equal(("00", 'H', 0), (Scene(), GameMaster.levelType, GameMaster.levelCount));
        // Every level from 1 to the total is unlocked.
        Assert.Equal(Enumerable.Range(1, GameMaster.easyLevelAmount + GameMaster.gravityLevelAmount), Unlocked());
    }

    [Fact]
    public void FallingTooLowRestartsTheLevelClearingItsState()
    {
        Level();
        // The pickup, gravity and reverse state are all set before the drop to -12.
        Run("enter Pickup1", "touch gravityBlock", "touch reverseBlock", "move Player 0 -12 0");
        Assert.Equal("01", Scene());
        // y 1 is the start height BuildPlayer gives, so the scene was rebuilt.
        Assert.Equal(1, Player().transform.position.y);
        Assert.Equal(0, ScoreAddit.sceneScore);
        Assert.True(GroundProperties.gravityOn);
        Assert.False(PlayerControl.reversed);
    }

    [Fact]
    public void DeathBoundsAreIncludedAtBothEnds()
    {
        Level();
        GameObject player = GameObject.Find("Player");
        // -11.9 and 29.9 keep the player; -12 in the previous test and 30 here end the run.
        Run("move Player 0 -11.9 0", "move Player 0 29.9 0");
        Assert.True(player);
        Run("move Player 0 30 0");
        // The reload destroys the old Player object, so it reads as false.
        Assert.False(player);
        Assert.Equal("01", Scene());
    }

    [Fact]
    public void KillerBlockRestartsTheLevelClearingItsScore()
    {
        Level();
        GameObject player = GameObject.Find("Player");
        Run("enter Pickup1", "touch killerBlock");
        Assert.False(player);
        Assert.Equal(0, ScoreAddit.sceneScore);
        // The reload rebuilds the pickup taken before.
        Assert.NotNull(GameObject.Find("Pickup1"));
    }

    [Fact]
    public void InGameMenuOpensOnEscapeAndLeadsToTheHub()
    {
        Level();
        Assert.Equal(new[] { "HUD" }, Canvases());
        Assert.Equal("Normal level: 1 / 8", Get<Text>("LevelText").text);
        Run("key Escape");
        Assert.Equal(new[] { "InGameMenu" }, Canvases());
        Run("GameGUICanvas OnGameContinue");
        Assert.Equal(new[] { "HUD" }, Canvases());
        Run("GameGUICanvas OnHubExit");
        Assert.Equal("00", Scene());
        Assert.Equal(" Hub ", Get<Text>("LevelText").text);
        // Run returns false once the quit event has fired.
        Assert.False(Program.Run("GameGUICanvas OnGameQuit"));
    }

    [Fact]
    public void DampingToggleAndManualSwitchBothWays()
    {
        Level();
        Player().velocity = new Vector3(0, 0, 4);
        Run("wait 1");
        // One frame with damping on lowers the speed from 4 to 3.96.
        Assert.Equal(3.96f, Player().velocity.z, 4);
        Run("GameGUICanvas OnToggleDamp");
        // With damping toggled off, the next frame leaves the speed at 3.96.
        Assert.Equal(3.96f, Player().velocity.z, 4);
        GameMenu menu = Get<GameMenu>("GameGUICanvas");
        Run("GameGUICanvas OnCloseGUI");
        Assert.True(menu.colorGUI.enabled && menu.manualTexts.All(t => t.enabled));
        Assert.Equal("Close", menu.closeColorText.text);
        Run("GameGUICanvas OnCloseGUI", "GameGUICanvas OnToggleDamp");
        Assert.False(menu.colorGUI.enabled || menu.manualTexts.Any(t => t.enabled));
        Assert.Equal("Manual", menu.closeColorText.text);
        // Toggled twice, damping is back on.
        Assert.True(PlayerControl.dampingOn);
    }

    [Fact]
    public void ExitToMainMenuStartsAFreshRun()
    {
        Level();
        Run("enter Pickup1", "touch EndBlock", "GameGUICanvas OnMenuExit");
        Assert.Equal("_Menu", Scene());
        Assert.Equal(0, ScoreAddit.gameScore);
        Assert.Equal(new[] { 1, 9 }, Unlocked());
        Assert.Single(Object.FindObjectsOfType<GameMaster>());
        Assert.Equal(new[] { "MainMenu" }, Canvases());
    }

    [Fact]
    public void QuitInTheMainMenuEndsTheProgram()
    {
        Assert.False(Program.Run("MenuManager MGQuit"));
    }
}
