/*
 * Checks the rules behind those jobs, each from a fresh Game. A match is won only when its last
 * opponent dies, and the opponents within one match are all different. A friend's death does not
 * fail the match. A back key pressed while a menu moves in does nothing. The rate-us dialog comes
 * after the second completed match and after no other.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void EveryOpponentMustDieToCompleteTheMatch(int pMode)
    {
        Game lGame = new Game();
        string[] lOpponents = Opponents(lGame.Do(Match(0, pMode, pMode == 2 ? new[] { 0, 1, 2 } : new[] { 0 })));
        Assert.Equal(pMode + 1, lOpponents.Length);
        // Every opponent but the last is killed, each with six seconds to settle, and none of them
        // ends the match.
        foreach (string lOpponent in lOpponents.SkipLast(1))
        {
            Assert.DoesNotContain("levelCompleteDialog", lGame.Do($"hit {lOpponent} 5000\nwait 6"));
        }
        Assert.Contains("levelCompleteDialog active True", lGame.Do($"hit {lOpponents.Last()} 5000\nwait 6"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void SpawnedOpponentsAreAllDifferent(int pMode)
    {
        Game lGame = new Game();
        string lPrinted = lGame.Do(Match(0, pMode, pMode == 2 ? new[] { 0, 1, 2 } : new[] { 0 }));
        // The check is repeated over twenty restarts, each of which spawns a fresh set of
        // opponents.
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(pMode + 1, Opponents(lPrinted).Distinct().Count());
            lPrinted = lGame.Do("click HUD.gameRestart\nwait 3.5");
        }
    }

    [Fact]
    public void FriendsDeathDoesNotFailTheMatch()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 2, 0, 1, 2));
        string lPrinted = lGame.Do("hit FriendA1(Clone) 5000\nwait 6");
        // The friend's death drives the player bar to 0, yet no fail dialog follows.
        Assert.Contains("playerSlider value 0", lPrinted);
        Assert.DoesNotContain("levelFailedDialog", lPrinted);
    }

    [Fact]
    public void BackKeyIsIgnoredWhileAMenuMovesIn()
    {
        Game lGame = new Game();
        lGame.Do("click MainMenus.PlayGame\nclick MainMenus.SelectTeam 0");
        // With no button sound, the Escape pressed during the move had no effect, and the menu
        // still arrives.
        Assert.DoesNotContain("plays button", lGame.Do("key Escape"));
        Assert.Contains("fightTypeSelectionMenu active True", lGame.Do("wait 1.5"));
    }

    [Fact]
    public void RateUsComesOnTheSecondCompletedMatchAndNeverAgain()
    {
        Game lGame = new Game();
        string lPrinted = lGame.Do(Match(0, 0, 0));
        // Four matches are won in turn, each restarted; only the second shows the rate-us dialog.
        for (int lMatch = 1; lMatch <= 4; lMatch++)
        {
            lPrinted = lGame.Do($"hit {Opponents(lPrinted)[0]} 5000\nwait 6");
            Assert.Contains("levelCompleteDialog active True", lPrinted);
            Assert.Equal(lMatch == 2, lPrinted.Contains("rateUSDialog active True"));
            lPrinted = lGame.Do("click HUD.gameRestart\nwait 3.5");
        }
    }
}
