/*
 * Drives the menus by text commands sent to a fresh Player, and checks the screen text that Run
 * returns after the last command. The commands are clicks, keys, waits, drags, slides and
 * controller messages built by Msg, Blocks, Connect and Press. Most tests first reach the main
 * menu through MainMenu, which skips the splash and connects with the test's device id. Some tests
 * also read the console log, Application.quit, BlueToothManager.instance or JModel saves, and a
 * few write saves before the screens open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void SplashShowsItsGroupsInTurnThenTheMainMenu()
    {
        // The waits add up: the logo shows at 3.5 seconds, the title blocks at 6.5 and the main
        // menu by 8. The asterisk marks the focused button.
        Assert.Contains("UISplash (Page, current): [*Skip] Logo\n", Run("wait 3.5"));
        Assert.Contains("UISplash (Page, current): [*Skip] Title Blocks\n", Run("wait 3"));
        Assert.Contains("UIMain (Page", Run("wait 1.5"));
    }

    [Fact]
    public void SkipOpensTheMainMenuAtOnce()
    {
        string screen = Run("click Skip");
        Assert.Contains("UIMain (Page", screen);
        Assert.DoesNotContain("UISplash", screen);
    }

    [Fact]
    public void ConnectionScreenFollowsTheControllerAndSearchesAgain()
    {
        // Without a connect message, Skip leaves the connection window on top. ResearchBtn is seen
        // only through its call to the Android helper in the log. A connect message closes the
        // window and a disconnect message opens it again.
        Assert.Contains("BlueToothUIConnect (Window, current)", Run("click Skip"));
        Run("click ResearchBtn");
        Assert.Contains("AndroidJavaClass com.stone.BlueToohHelper.Connect()", log.ToString());
        Assert.DoesNotContain("BlueToothUIConnect", Run(Connect));
        Assert.Contains("BlueToothUIConnect (Window, current)", Run(Msg("disconnect", "\"\"")));
    }

    [Fact]
    public void LowBatteryShowsTipsAtTwentyAndHidesThemAbove()
    {
        MainMenu();
        // Power 20 shows the tips: Tips1 after 0.5 seconds, then Tips2 2 seconds later. Power 21
        // hides the battery panel at once.
        Assert.Contains("Battery: Tips1\n", Run(Msg("power", "20"), "wait 0.5"));
        Assert.Contains("Battery: Tips2\n", Run("wait 2"));
        Assert.DoesNotContain("Battery", Run(Msg("power", "21")));
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreensAndReturnQuits()
    {
        MainMenu();
        Assert.Contains("UIHowtoPlay (Window, current)", Run("click BtnHelp"));
        Assert.Contains("UITimeControl (Window, current)", Run("click btn_close", "click BtnTime"));
        Assert.Contains("BlueToothUIOpen (Window, current)", Run("click CloseBtn", "click BtnPlay"));
        // BtnMovie replays the splash, so Skip is needed before Escape reaches the main menu's
        // quit window.
        Assert.Contains("UISplash (Page, current)", Run("click CancelBtn", "click BtnMovie"));
        Assert.Contains("UIMainQuit (Window, current)", Run("click Skip", "key Escape"));
        Assert.Contains("UIMain (Page, current)", Run("click CloseBtn"));
        // The first Escape reopens the quit window and the second ends with Application.quit set.
        Run("key Escape", "key Escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void HowToPlayPagesWrapBothWays()
    {
        MainMenu();
        // The three pages wrap: left from Page1 gives Page3, and right from Page3 gives Page1.
        Assert.Contains("[btn_close] Page1", Run("click BtnHelp"));
        Assert.Contains("[btn_close] Page3", Run("click btn_left"));
        Assert.Contains("[btn_close] Page1", Run("click btn_right"));
        Assert.Contains("[btn_close] Page2", Run("click btn_right"));
        Assert.DoesNotContain("UIHowtoPlay", Run("click btn_close"));
    }

    [Fact]
    public void PlayTimeLimitOpensTheTimeOutScreenOnceAndItsCloseQuits()
    {
        MainMenu();
        // Choosing B15 moves the selection mark S off BAll. The time-out then falls between 899
        // and 901 seconds after CloseBtn.
        string screen = Run("click BtnTime", "click B15");
        Assert.Contains("[B15] S", screen);
        Assert.DoesNotContain("[*BAll] S", screen);
        Assert.DoesNotContain("UITimeOut", Run("click CloseBtn", "wait 899"));
        Assert.Contains("UITimeOut (Window, current)", Run("wait 2"));
        // While the time-out window is current, help still opens, and 60 more seconds do not
        // reopen the time-out. The CloseBtn that follows belongs to the time-out window, since
        // help closes with btn_close, and it quits.
        Assert.Contains("UIHowtoPlay (Window, current)", Run("click BtnHelp", "wait 60"));
        Run("click CloseBtn");
        Assert.True(Application.quit);
    }

    [Fact]
    public void AllReplacesTheLimitAndNeverRunsOut()
    {
        MainMenu();
        // BAll chosen after B15 removes the limit, so 1000 seconds, past the 901 above, bring no
        // time-out.
        Assert.DoesNotContain("UITimeOut", Run("click BtnTime", "click B15", "click BAll", "click CloseBtn", "wait 1000"));
    }

    [Fact]
    public void BlockCheckShowsPlacedWrongAndMissingBlocks()
    {
        MainMenu();
        Assert.Contains("[BuyBtn] G1 B13(13)", Run("click BtnPlay"));
        Run("click BuyBtn");
        Assert.Contains("OpenURL http://www.toyshop.example/", log.ToString());
        // With blocks 13, 13, 20, the first 13 fills C1. The repeated 13 and the unknown 20 leave
        // C2 and C3 blank and marked W, and B14 to B18 stay missing.
        string screen = Run(Blocks(13, 13, 20));
        Assert.Contains("[BuyBtn] B14(14) B15(15) B16(16) B17(17) B18(18) C1(13) C2(blank) W C3(blank) W\n", screen);
        Assert.Contains("effects: btn", screen);
        // A press with a wrong set shows WrongPanel after 0.5 seconds, and it is gone 2 seconds
        // later.
        Assert.Contains("W WrongPanel\n", Run(Press, "wait 0.5"));
        Assert.DoesNotContain("WrongPanel", Run("wait 2"));
        Assert.DoesNotContain("BlueToothUIOpen", Run("click CancelBtn"));
        // All six codes, in any order, pass the check, so the press opens level select.
        Run("click BtnPlay", Blocks(14, 13, 16, 15, 18, 17));
        Assert.Contains("UISelectLevel (Page, current)", Run(Press));
    }

    [Fact]
    public void BlockCheckCountsEachCodeOnceAndOnlyTheFirstSix()
    {
        MainMenu();
        Run("click BtnPlay");
        // Only the first six codes count, so a seventh 20 still leaves all six found and G2 shows.
        // In the second list the repeated 17 in sixth place is marked W, whatever number C6 shows.
        Assert.Contains("[BuyBtn] G2 Store", Run(Blocks(18, 17, 16, 15, 14, 13, 20)));
        Assert.Matches(@"C5\(17\) C6\(\d+\) W\n", Run(Blocks(13, 14, 15, 16, 17, 17, 18)));
    }

    [Fact]
    public void RemoteArrowsMoveTheFocusRoundAndEnterClicksIt()
    {
        // LeftArrow from BtnMovie reaches BtnPlay and DownArrow returns to BtnMovie. RightArrow
        // then reaches the help button, which Return clicks.
        Assert.Contains("[*BtnMovie]", MainMenu());
        Assert.Contains("[*BtnPlay]", Run("key LeftArrow"));
        Assert.Contains("[*BtnMovie]", Run("key DownArrow"));
        Assert.Contains("UIHowtoPlay (Window, current)", Run("key RightArrow", "key Return"));
    }

    [Fact]
    public void ControllerMessagesSetTheManagersState()
    {
        var manager = BlueToothManager.instance;
        int presses = 0;
        manager.mainClickEvent += () => presses++;
        Run(Connect);
        Assert.True(manager.isConnect);
        Assert.Equal(did, manager.did);
        // A connect_fail after a reconnect clears isConnect.
        Run(Msg("disconnect", "\"\""), Connect, Msg("connect_fail", "\"\""));
        Assert.False(manager.isConnect);
        // Only button data 1 counts as a press, so data 0 leaves the count at 1.
        Run(Press, Msg("button", "0"));
        Assert.Equal(1, presses);
        // rst keeps the codes in the order they were sent, and power keeps 55 after an unknown
        // message type.
        Run(Blocks(15, 13));
        Assert.Equal(new[] { 15, 13 }, manager.rst);
        Run(Msg("power", "55"), Msg("unknown", "1"));
        Assert.Equal(55, manager.power);
    }

    [Fact]
    public void SimulatorPanelFakesTheController()
    {
        Run("click Skip");
        // Switch replaces the connection window with the simulator. Its block buttons fill rst in
        // click order, Main acts as the main button, and slider 0.15 gives power 15.
        string screen = Run("click Switch");
        Assert.DoesNotContain("BlueToothUIConnect", screen);
        Assert.Contains("Simulator: [Switch] Sel [B13]", screen);
        Run("click B14", "click B13");
        Assert.Equal(new[] { 14, 13 }, BlueToothManager.instance.rst);
        Assert.Contains("BlueToothUIOpen (Window, current)", Run("click Main"));
        Run("slide Slider 0.15");
        Assert.Equal(15, BlueToothManager.instance.power);
        Assert.Contains("BlueToothUIConnect (Window, current)", Run("click Switch"));
    }

    [Fact]
    public void LevelSelectCarouselStopsAtItsEndAndSkipsLockedLevels()
    {
        // Level 1 is saved with 3 stars and level 2 with 1, so their items show that many stars,
        // while level 4 shows locked.
        JModel.SaveScore(1, 3, false);
        JModel.SaveScore(2, 1, false);
        string screen = LevelSelect();
        Assert.Contains("[LvPrefab1] \"1\" Star0 Star1 Star2 Type1", screen);
        Assert.Contains("[LvPrefab2] \"2\" Star0 Type1", screen);
        Assert.Contains("[LvPrefab4] Lock", screen);
        // The waits of 0.4 let each carousel move finish. The moves end on a level that Return
        // does not enter, and dragging 250 then lands on level 3, which Press enters.
        Run("key LeftArrow", "wait 0.4", "key RightArrow", "wait 0.4", "key RightArrow", "wait 0.4", "key RightArrow", "wait 0.4");
        Assert.Contains("UISelectLevel (Page, current)", Run("key Return"));
        Assert.Contains("Time Star0 Star1 Star2 \"3\"", Run("drag 250", Press));
    }

    [Fact]
    public void LevelSelectGoesBackToTheMainMenu()
    {
        LevelSelect();
        // UpArrow with Return, CloseBtn and Escape each lead back to the main menu. Clicking a
        // level item enters it directly.
        Assert.Contains("UIMain (Page, current)", Run("key UpArrow", "key Return"));
        Assert.Contains("UIMain (Page, current)", Run("click BtnPlay", "wait 0.4", "click CloseBtn"));
        Assert.Contains("UIMain (Page, current)", Run("click BtnPlay", "wait 0.4", "key Escape"));
        Assert.Contains("UIGame (Page", Run("click BtnPlay", "click LvPrefab1"));
    }
}
