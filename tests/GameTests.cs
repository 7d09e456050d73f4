using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Engine state is static: the tests run one at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    /// <summary>
    /// Grows for the whole test, so counts of logged lines are cumulative.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected EngineTest()
    {
        Host.Clear();
        // A null path saves nothing, so unlock, coin and fail counts start at 0.
        Host.UsePrefs(null);
        Host.quit = false;
        Time.timeScale = 1;
        System.Console.SetOut(log);
    }

    /// <summary>
    /// The argument is a regular expression, matched over the whole log so far.
    /// </summary>
    protected int Logged(string line) => Regex.Matches(log.ToString(), line).Count;

    protected static LevelSuccessScript Race(int mode, params string[] cars)
    {
        GameControllerScript.whichlevel = mode;
        return Example.Race(cars);
    }

    /// <summary>
    /// One trigger at once, with no frame stepped, so a test orders crossings exactly.
    /// </summary>
    protected static void Cross(LevelSuccessScript finish, GameObject car) =>
        finish.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
}

public class MenuTests : EngineTest
{
    [Fact]
    public void LoadingScreen_AsksForMainMenuAfterSixSeconds()
    {
        Time.timeScale = 0;
        new GameObject("Loading").AddComponent<loadMainMenuScript>();
        // Run steps while its counter is below the span: 5.9 s gives 48 frames, the 0.25 s after
        // it two more.
        Host.Run(5.9f);
        Assert.Null(Host.scene);
        Host.Run(0.25f);
        Assert.Equal(1, Host.scene);
    }

    [Fact]
    public void MainMenu_ShowsMenuPanel_OrContinuesToLevelPanel()
    {
        // Menu creates the showroom and mode panels active and steps one frame, so these checks
        // see what the menu script did in it.
        Example.Menu(out var menu);
        Assert.True(menu.mainmenupanel.activeSelf);
        Assert.False(menu.carshowroompanel.activeSelf || menu.modeselectionpanel.activeSelf);

        PlayerPrefs.SetInt("continuegame", 1);
        var buttons = Example.Menu(out menu);
        Assert.False(menu.mainmenupanel.activeSelf || menu.carshowroompanel.activeSelf || menu.modeselectionpanel.activeSelf);
        Assert.True(buttons.levelpanel.activeSelf);
    }

    [Fact]
    public void QuitDialog_OpensWithAd_ClosesAndQuits_EscapeToggles()
    {
        Example.Menu(out var menu);
        menu.onquitgame();
        Assert.True(menu.quitpanel.activeSelf);
        Assert.Equal(1, Logged("Ad: quit"));
        menu.onquitgameNooooo();
        Assert.False(menu.quitpanel.activeSelf);

        // The pressed key lasts only until the end of the next Step.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.True(menu.quitpanel.activeSelf);
        Assert.Equal(2, Logged("Ad: quit"));
        Assert.Equal(0, AudioListener.volume);
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.False(menu.quitpanel.activeSelf);
        Assert.Equal(1, AudioListener.volume);
        Host.Press(KeyCode.Escape);
        Host.Step();
        menu.onquitgameNooooo();
        Assert.Equal(1, AudioListener.volume);

        menu.onquitgameyesss();
        Assert.True(Host.quit);
    }

    [Fact]
    public void FeedbackPanel_OpensAndCloses()
    {
        Example.Menu(out var menu);
        menu.onfeedbackpanelon();
        Assert.True(menu.feedbackpanel.activeSelf);
        menu.onfeedbackpaneloff();
        Assert.False(menu.feedbackpanel.activeSelf);
    }

    [Fact]
    public void ModeAndLevelButtons_StartOnlyUnlockedLevels()
    {
        var buttons = Example.Menu(out _);
        buttons.onmodeselect(3);
        Assert.Equal(3, GameControllerScript.whichlevel);
        Assert.True(buttons.levelpanel.activeSelf);

        // 3Unlock reads 0 and 1 > 0, so nothing loads; once it is 1, 1 <= 1 loads Gameplay.
        buttons.onlevelselect(1);
        Assert.Null(Host.scene);
        PlayerPrefs.SetInt("3Unlock", 1);
        buttons.onlevelselect(1);
        Assert.Equal(1, ButtonsScript.Levels);
        Assert.Equal("Gameplay", Host.scene);
    }

    [Fact]
    public void NextLevelScreen_AsksForSelectModeAfterSixSeconds()
    {
        new GameObject("Next").AddComponent<nextlevelnew>();
        // 46 frames, then 4: the request must come between 5.75 s and 6.25 s.
        Host.Run(5.75f);
        Assert.Null(Host.scene);
        Host.Run(0.5f);
        Assert.Equal("SelectMode", Host.scene);
    }

    [Fact]
    public void EffectsDemo_SpawnsChosenEffect_DestroysLoopedOrStoppedOnes()
    {
        Example.Effects();
        // The whole log is compared; the one-shot outlives a click on another effect until its
        // particle system stops, while the looping one goes when another is chosen.
        Assert.Equal(new[] { "start: Explosion(Clone)", "toolbar: Explosion | Fire", "click Fire: Explosion(Clone), Fire(Clone)",
            "Explosion stops: Fire(Clone)", "click Explosion: Explosion(Clone)" }, log.ToString().Trim().Split('\n'));
    }
}

public class RaceTests : EngineTest
{
    [Fact]
    public void LoadingOverlay_HidesTwoSecondsAfterStart()
    {
        GameControllerScript.whichlevel = 1;
        // Gameplay already stepped one frame, so these are 15 frames (1.875 s) and 17 (2.125 s).
        Example.Gameplay(new[] { "Player" });
        var overlay = Host.objects.Single(g => g.name == "LoadingOverlay");
        Host.Run(1.75f);
        Assert.True(overlay.activeSelf);
        Host.Run(0.25f);
        Assert.False(overlay.activeSelf);
    }

    [Fact]
    public void Race_PlayerFirstOrSecondSucceeds_OtherwiseFails()
    {
        var finish = Race(1, "Player", "A", "B", "C");
        // Cars cross 0.25 s apart, so C, fourth, shows 0.75 s after the player; colours follow
        // place modulo 4.
        Assert.Equal("1 | Red | 17 | Player", Example.Row(finish, 1));
        Assert.Equal("4 | White | 17.75 | C", Example.Row(finish, 4));
        Assert.True(LevelSuccessScript.game_succed);
        Assert.Equal(1, PlayerPrefs.GetInt("1Unlock"));
        Assert.Equal(1, Logged("Ad: level complete"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);

        finish = Race(1, "A", "B", "Player");
        // The race fail text starts with four spaces; the unlock stays at 1 from the win above.
        Assert.Equal("    Level Fail", finish.LevelCompletText.text);
        Assert.Equal(Color.red, finish.LevelCompletText.color);
        Assert.Equal(1, PlayerPrefs.GetInt("1Unlock"));
    }

    [Fact]
    public void FinishLine_CountsACarOnce_EnemyFirstPlayerSecondSucceeds_UnlockOnlyUpToLevels()
    {
        GameControllerScript.whichlevel = 1;
        // Level 0 is played with 3 levels unlocked, so finishing must leave the unlock at 3.
        ButtonsScript.Levels = 0;
        PlayerPrefs.SetInt("1Unlock", 3);
        var cars = Example.Gameplay(new[] { "A", "Player", "B" });
        var finish = Object.FindObjectOfType<LevelSuccessScript>();
        Cross(finish, cars[0]);
        Cross(finish, cars[0]);
        Cross(finish, cars[1]);
        Assert.Equal(2, finish.PlayerPosition);
        Assert.True(LevelSuccessScript.game_succed);
        Assert.Equal(3, PlayerPrefs.GetInt("1Unlock"));
    }

    [Fact]
    public void FailCounter_ShowsAdOnThirdFailAndDropsByThree()
    {
        // Each lost one-on-one adds 1 to drop1 until the third, which shows the fail ad and takes
        // 3 off.
        Race(4, "A", "Player");
        Race(4, "A", "Player");
        Assert.Equal(2, PlayerPrefs.GetInt("drop1"));
        Assert.Equal(0, Logged("Ad: level fail"));
        Race(4, "A", "Player");
        Assert.Equal(0, PlayerPrefs.GetInt("drop1"));
        Assert.Equal(1, Logged("Ad: level fail"));
    }

    [Fact]
    public void EndOfLevel_PausesASecondAfterPanel_AdPauseAndMuteOnce()
    {
        GameControllerScript.whichlevel = 4;
        var cars = Example.Gameplay(new[] { "Player", "A" });
        var finish = Object.FindObjectOfType<LevelSuccessScript>();
        Cross(finish, cars[0]);
        Host.Step();
        Assert.True(finish.Panel.transform.parent.gameObject.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        // Time still runs 7 frames (0.875 s) after the finish and has stopped by 9 frames (1.125
        // s).
        Host.Run(0.75f);
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.25f);
        Assert.Equal(0, Time.timeScale);
        // With time scale 0, Time.time no longer advances, yet this crossing must not log a second
        // ad.
        Cross(finish, cars[1]);
        Host.Run(2);
        Assert.Equal(1, Logged("Ad: level complete"));
    }

    [Fact]
    public void OneOnOne_TwoRows_OnlyFirstPlaceSucceeds()
    {
        var finish = Race(4, "A", "Player");
        // Of the 20 texts Gameplay made, 12 remain: the header and a row per car.
        Assert.Equal(12, finish.Panel.transform.childCount);
        Assert.Equal("2 | Blue | 17.25 | Player", Example.Row(finish, 2));
        Assert.True(LevelSuccessScript.game_failed);

        Race(4, "Player", "A");
        Assert.True(LevelSuccessScript.game_succed);
    }

    [Fact]
    public void Checkpoints_FourInTimeSucceed()
    {
        var finish = Race(3, "Player", "A");
        Assert.Equal("CheckPoints", finish.Panel.transform.GetChild(2).GetComponent<Text>().text);
        // Eight texts remain, the header and the player's row, which shows checkpoints taken out
        // of four.
        Assert.Equal(8, finish.Panel.transform.childCount);
        Assert.Equal("1 | Red | 4 / 4 | Player", Example.Row(finish, 1));
        Assert.True(LevelSuccessScript.game_succed);
        Assert.Equal(1, PlayerPrefs.GetInt("3Unlock"));
    }

    [Theory]
    [InlineData(3, 60)]
    [InlineData(4, 10)]
    public void Checkpoints_TooFewOrOutOfTimeFail(int checkpoints, float levelTime)
    {
        GameControllerScript.whichlevel = 3;
        var finish = Example.Race(new[] { "Player" }, checkpoints, levelTime);
        Assert.Equal("    Level Fail", finish.LevelCompletText.text);
        Assert.False(LevelSuccessScript.game_succed);
        Assert.Equal(1, PlayerPrefs.GetInt("drop1"));
    }

    [Fact]
    public void Checkpoints_StayingInsideCountsOnce()
    {
        GameControllerScript.whichlevel = 3;
        var cars = Example.Gameplay(new[] { "Player" });
        var point = Object.FindObjectOfType<RCC_AIWaypointsContainer>().transform.GetChild(0).GetComponent<Collider>();
        // Two stays with no frame between count as one checkpoint.
        cars[0].SendMessage("OnTriggerStay", point);
        cars[0].SendMessage("OnTriggerStay", point);
        Assert.Equal(1, Object.FindObjectOfType<LevelSuccessScript>().totalGetCheckPoints);
    }

    [Fact]
    public void Elimination_RemovesLastCarsUntilPlayerWins_OrFailsWhenPlayerLast()
    {
        // A 60 s level time at 0.125 s a frame eliminates a car about every 480 frames, so three
        // fit in Race's 10000-frame cap.
        var finish = Race(2, "Player", "A", "B", "C");
        Assert.Equal(new[] { "Player", "A", "B", "C" }, finish.totalCar.Select(c => c.name));
        Assert.DoesNotContain(finish.totalCar.Skip(1), c => c.activeSelf);
        Assert.True(LevelSuccessScript.game_succed);
        Assert.Equal(1, PlayerPrefs.GetInt("2Unlock"));

        finish = Race(2, "A", "B", "Player", "C");
        // C goes first and then the player, now last; this fail text has no leading spaces, and
        // the player's drive is disabled.
        Assert.Equal("Level Fail", finish.LevelCompletText.text);
        Assert.StartsWith("3 | Green | ", Example.Row(finish, 3));
        Assert.False(Host.objects.Single(g => g.name == "Player").GetComponent<RCC_CarControllerV3>().enabled);
    }
}

public class PositionTests : EngineTest
{
    [Fact]
    public void PositionDisplay_ShowsPlaceAfterTenSeconds_IgnoresNonNumberCheckpoint()
    {
        GameControllerScript.whichlevel = 1;
        var cars = Example.Gameplay(new[] { "A", "Player", "B" });
        var position = cars[1].GetComponent<PlayerPostionScript>();
        // After this pass 41 frames (5.125 s) have run; after the next, 81 (10.125 s).
        Example.Pass(cars, 0);
        Assert.False(position.postionText.gameObject.activeSelf);
        Example.Pass(cars, 1);
        Assert.True(position.postionText.gameObject.activeSelf && position.position_bg.activeSelf);
        Assert.Equal("2 / 3", position.postionText.text);
        // Checkpoint 5 gives waypoint 4, the rule Pass copies for AI cars, and the target two
        // ahead, 3.
        Assert.Equal(4, position.WayPoint);
        Assert.Equal("3", position.NextCheck.name);

        var sign = new GameObject("x") { tag = "checkPoint" };
        // A checkpoint whose name is not a number leaves the waypoint unchanged and logs the parse
        // error once.
        cars[1].SendMessage("OnTriggerStay", sign.AddComponent<Collider>());
        Assert.Equal(4, position.WayPoint);
        Assert.Equal(1, Logged("The input string 'x' was not in a correct format"));
    }

    [Fact]
    public void PositionDisplay_HasNoBackgroundInCheckpointMode()
    {
        GameControllerScript.whichlevel = 3;
        var cars = Example.Gameplay(new[] { "Player" });
        Host.Run(10);
        var position = cars[0].GetComponent<PlayerPostionScript>();
        Assert.True(position.postionText.gameObject.activeSelf);
        Assert.False(position.position_bg.activeSelf);
    }

    [Fact]
    public void Ranking_ByWaypointThenDistance()
    {
        GameControllerScript.whichlevel = 1;
        var cars = Example.Gameplay(new[] { "Player", "A" });
        // The player sits at z 100 and A at z 99, 201 m from checkpoint 3 at z 300, both on
        // waypoint 4.
        Example.Pass(cars, 1);
        var position = cars[0].GetComponent<PlayerPostionScript>();
        var ai = cars[1].GetComponent<RCC_AICarController>();
        Assert.Equal(1, position.PlayerPostion);
        ai.RemainsDistance = 100;
        Host.Step();
        Assert.Equal(2, position.PlayerPostion);
        // The waypoint number falls as cars advance, so 5 puts A one checkpoint behind.
        ai.wayPointName = 5;
        Host.Step();
        Assert.Equal(1, position.PlayerPostion);
    }

    [Theory]
    [InlineData(1, 0, 1005)]
    [InlineData(1, 1, 505)]
    [InlineData(1, 2, 305)]
    [InlineData(1, 3, 105)]
    [InlineData(4, 0, 1005)]
    [InlineData(4, 1, 5)]
    public void Coins_ScorePlusPlaceBonus_PaidOnce(int mode, int place, int coins)
    {
        // score is static and not reset by EngineTest.
        GameControllerScript.score = 5;
        var cars = new[] { "A", "B", "C" }.Take(mode == 4 ? 1 : 3).ToList();
        // For (1, 2, 305): A, B, Player, C gives third place, 5 + 300 coins.
        cars.Insert(place, "Player");
        Race(mode, cars.ToArray());
        Assert.Equal(coins, PlayerPrefs.GetInt("coins"));
    }
}
