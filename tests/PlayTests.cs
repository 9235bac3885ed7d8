/*
 * Plays levels through the PlayerTest commands, using Enter and Play to mark earlier levels as
 * passed and reach a level. Solve places block lists until the toy in play passes Level.CheckRst.
 * The checks read the screen text, JModel's stars and unlocks, the console log and the in-memory
 * score server the Player posts to. Some tests replace player with a new Player, either with a
 * closed score address or with a copied prefs file, to check play without the server or after a
 * restart.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests : PlayerTest
{
    [Fact]
    public void LevelShowsLoadingThenTheBlocksTurnTheToyAndTheMainButtonChecksIt()
    {
        Assert.Contains("UILoading (Window, current)", Enter(3));
        // A block list during the loading wait, before any level is there, does not stop it starting.
        Assert.Contains("Toy: forward", Run(Blocks(), "wait 6"));
        // No block list has been matched yet, so the toy fails the check. Solve returns the
        // shortest passing list, and adding 16 to it makes the set wrong.
        Assert.False(Level.CheckRst());
        int[] right = Solve();
        // Each list needs 0.4 seconds before the press judges it.
        Assert.Contains("effects: wrong", Run(Blocks(right.Append(16).ToArray()), "wait 0.4", Press));
        Assert.Contains("effects: right", Run(Blocks(right), "wait 0.4", Press));
        Assert.Contains("UIGamePass (Window, current)", Run("wait 5"));
    }

    [Theory]
    [InlineData(21, "g2bg")]
    [InlineData(41, "g3bg")]
    public void SecondAndThirdKindsPlayTheirMusicAndEndInThePassScreen(int lv, string music)
    {
        // Levels 21 and 41 play their own music, and their pass screen follows 3 seconds after the
        // right press.
        Assert.Contains("music: " + music, Play(lv));
        Solve();
        Assert.Contains("UIGamePass (Window, current)", Run(Press, "wait 3"));
    }

    [Fact]
    public void TwoPartLevelStartsItsSecondToyAfterTheFirst()
    {
        Play(11);
        Solve();
        // Level 11 has two toys: solving the first starts Toy2 in place of the pass screen. Level
        // then picks the second toy as the last one shown.
        string screen = Run(Press, "wait 3");
        Assert.Contains("Toy2: forward", screen);
        Assert.DoesNotContain("UIGamePass", screen);
        Solve();
        Assert.Contains("UIGamePass (Window, current)", Run(Press, "wait 5"));
    }

    [Fact]
    public void SymmetricToyPassesHalfTurnedAboutYOnly()
    {
        Play(5);
        // Adding 18 to level 5's answer still passes, while adding 16 does not.
        int[] right = Solve();
        Run(Blocks(right.Append(18).ToArray()), "wait 0.4");
        Assert.True(Level.CheckRst());
        Run(Blocks(right.Append(16).ToArray()), "wait 0.4");
        Assert.False(Level.CheckRst());
    }

    [Fact]
    public void LevelOneGuideHoldsPlayUntilItEnds()
    {
        LevelSelect();
        // The guide still shows P90 at 40 seconds, and a right answer pressed then brings no pass.
        // After 25 more seconds, 70 in all as in Play, the same answer passes.
        Assert.Contains("UIGameGuide (Window): P90", Run(Blocks(), "key Return", "wait 40"));
        Assert.DoesNotContain("UIGamePass", Run(Blocks(13, 14), "wait 0.4", Press, "wait 5"));
        Assert.Contains("UIGamePass (Window, current)", Run("wait 25", Blocks(13, 14), "wait 0.4", Press, "wait 7"));
    }

    [Fact]
    public void PassScreenSavesTheStarAndContinuesReplaysOrReturns()
    {
        Play(1);
        // A right answer at once gives three stars, unlocks level 2 and leaves level 3 locked. The
        // flying gift objects are taken now, while they still exist.
        Assert.Contains("UIGamePass (Window, current): [*ReturnBtn] [ReplayBtn] [ContinueBtn] Star0 Star1 Star2 \"1\"", Run(Blocks(13, 14), "wait 0.4", Press, "wait 7"));
        Assert.Equal(3, JModel.GetStar(1));
        Assert.True(JModel.isUnLock(2));
        Assert.False(JModel.isUnLock(3));
        var gifts = UIBase.GetUI<UIGamePass>().GetComponentsInChildren<RTLineAnimation>().Select(g => g.gameObject).ToList();
        Assert.NotEmpty(gifts);
        // Press on the pass screen leads into level 2, shown 6 seconds later.
        Assert.Contains("Time Star0 Star1 Star2 \"2\"", Run(Press, "wait 6"));
        Solve();
        Run(Press, "wait 5");
        // The gifts still flying when the pass screen closed go when it shows again.
        Assert.All(gifts, g => Assert.True(g == null));
        Assert.Contains("Time Star0 Star1 Star2 \"2\"", Run("click ReplayBtn", "wait 6"));
        Solve();
        Assert.Contains("UISelectLevel (Page, current)", Run(Press, "wait 5", "key Escape"));
    }

    [Fact]
    public void StarsFollowTheTimeLeftAndTheBestIsKept()
    {
        // No server, whose answer would bring the best star back.
        player = new Player(ClosedScoreUrl());
        Play(1);
        // A pass at 50 seconds gives two stars. After a replay with waits of 70 and 80, 150
        // seconds in all, only one star shows, and the saved star stays 2.
        Assert.Contains("[ContinueBtn] Star0 Star1 \"1\"", Run("wait 50", Blocks(13, 14), "wait 0.4", Press, "wait 7"));
        Assert.Equal(2, JModel.GetStar(1));
        Run("click ReplayBtn", Blocks(), "wait 70");
        Assert.Contains("[ContinueBtn] Star0 \"1\"", Run("wait 80", Blocks(13, 14), "wait 0.4", Press, "wait 7"));
        Assert.Equal(2, JModel.GetStar(1));
    }

    [Fact]
    public void ReturnInALevelOpensTheQuitWindow()
    {
        Play(2);
        // NextBtn in the quit window goes back to the game, and CloseBtn leaves for level select.
        Assert.Contains("UIGameQuit (Window, current)", Run("key Escape"));
        Assert.Contains("UIGame (Page, current)", Run("click NextBtn"));
        Assert.Contains("UISelectLevel (Page, current)", Run("key Escape", "click CloseBtn"));
    }

    [Fact]
    public void LastLevelEndsInTheCrossScreen()
    {
        Play(50);
        Solve();
        // Level 50 ends in the cross screen and saves no star for itself.
        Assert.Contains("UICross (Page, current)", Run(Press, "wait 3"));
        Assert.Equal(0, JModel.GetStar(50));
        Assert.Contains("UISelectLevel (Page, current)", Run("click CloseBtn"));
    }

    [Fact]
    public void ProgressAndTheLastLevelSurviveARestart()
    {
        Play(2);
        Solve();
        Run(Press, "wait 5");
        int star = JModel.GetStar(2);
        // A new Player reads the file anew, as a restarted one does.
        string restarted = PlayerPrefs.path + ".restarted";
        File.Copy(PlayerPrefs.path, restarted);
        PlayerPrefs.path = restarted;
        player = new Player(scoreUrl);
        Assert.Equal(star, JModel.GetStar(2));
        LevelSelect();
        // After the restart, Return in level select enters level 2 again.
        Assert.Contains("Time Star0 Star1 Star2 \"2\"", Run("key Return"));
    }

    [Fact]
    public async System.Threading.Tasks.Task PassSendsTheStarsWithTheDeviceIdAndStoresTheServersAnswer()
    {
        var http = new HttpClient();
        // The server first holds 2 stars for level 7 under this device id, and after the pass the
        // Player stores the merged answer. An empty post then reads back the merged set: level 1's
        // one star from Enter, level 2's star and level 7's.
        var held = new Dictionary<string, string> { ["did"] = did, ["stars"] = "{\"7\":2}" };
        await http.PostAsync(scoreUrl, new FormUrlEncodedContent(held));
        Play(2);
        Solve();
        Run(Press, "wait 5");
        Assert.Equal(2, JModel.GetStar(7));
        held["stars"] = "{}";
        string kept = await (await http.PostAsync(scoreUrl, new FormUrlEncodedContent(held))).Content.ReadAsStringAsync();
        var expected = new Dictionary<string, int> { ["1"] = 1, ["2"] = JModel.GetStar(2), ["7"] = 2 };
        Assert.Equal(expected, System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(kept));
    }

    [Fact]
    public void WithoutTheServerThePassScreenStillShows()
    {
        // With nothing listening, the failed upload is logged and the pass screen still shows.
        player = new Player(ClosedScoreUrl());
        Play(2);
        Solve();
        Assert.Contains("UIGamePass (Window, current)", Run(Press, "wait 5"));
        Assert.Contains("Upload Score Failed", log.ToString());
    }

    [Fact]
    public void MusicFollowsTheScreenAndActionsPlayEffects()
    {
        Assert.Contains("music: g1bg | effects: g1m1 appear", Play(2));
        // One block plays the btn and rotate effects. Leaving for level select brings back the bg
        // music.
        Assert.Contains("effects: btn rotate", Run(Blocks(13)));
        Assert.Contains("music: bg", Run("key Escape", "click CloseBtn"));
    }
}
