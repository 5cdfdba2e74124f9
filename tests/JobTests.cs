/*
 * Drives the game through the Game harness and checks what it prints. Each test builds a fresh
 * Game and types commands such as click, wait, key, hit, enter and show. Most checks use InOrder,
 * so only the relative order of the expected lines matters and other prints may come between them.
 * Menu and Match supply the clicks that reach player selection or a started match. Opponents reads
 * the spawned enemy clone names back out of the output, so later hit commands can name them. Do
 * returns only what was printed since its previous call, so each call's result covers just that
 * step.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

/// <summary>One test a job, each from a fresh start of the game.</summary>
public class JobTests
{
    [Fact]
    public void MainMenuOpensWithRateUsAndTurningSky()
    {
        string lPrinted = new Game().Do("wait 0.5");
        InOrder(lPrinted, "scene MainMenu loaded", "mainMenu active True", "rateUsBtn active True");
        // Half a second must print the sky rotation at least five times; asking for a minimum
        // rather than an exact count keeps this from depending on how many frames fit in the wait.
        Assert.True(Regex.Matches(lPrinted, "skybox _Rotation").Count >= 5);
    }

    [Fact]
    public void MenuFlowReachesPlayerSelectionWithButtonsReset()
    {
        Game lGame = new Game();
        InOrder(lGame.Do("click MainMenus.PlayGame"), "teamA0 active True", "teamSelectionMenu active True");
        // The 1.5-second waits match the ones Menu uses between selections; fightTypeSelectionMenu
        // only shows up as active after that wait.
        InOrder(lGame.Do("click MainMenus.SelectTeam 1\nwait 1.5"), "teamB1 active True", "fightTypeSelectionMenu active True");
        InOrder(lGame.Do("click MainMenus.SelectFightingType 2\nwait 1.5\nclick MainMenus.SelectPlayer 3"), "playerSelectionMenu active True", "playerBtn3 interactable False");
        // Escape returns to fight-type selection, so picking a mode again reopens player
        // selection.
        lGame.Do("key Escape\nwait 1.5");
        // Choosing mode 0 after button 3 was disabled re-enables it, and the reset is printed
        // before the menu is shown active.
        InOrder(lGame.Do("click MainMenus.SelectFightingType 0\nwait 1.5"), "playerBtn3 interactable True", "playerSelectionMenu active True");
    }

    [Fact]
    public void ThreeVersusThreeLoadsTheMatchAfterTheThirdPick()
    {
        Game lGame = new Game();
        // Mode 2 needs three picks, so two picks plus a second of waiting must not start loading.
        string lPrinted = lGame.Do(Menu(0, 2) + "\nclick MainMenus.SelectPlayer 4\nclick MainMenus.SelectPlayer 1\nwait 1");
        Assert.DoesNotContain("scene Loading", lPrinted);
        // The output is appended so that the InOrder below checks the whole run across both calls.
        lPrinted += lGame.Do("click MainMenus.SelectPlayer 2\nwait 3.5");
        InOrder(lPrinted, "playerBtn4 interactable False", "playerBtn1 interactable False", "playerBtn2 interactable False",
            "scene Loading loaded", "scene GamePlay loaded");
    }

    [Fact]
    public void BackKeyAndExitLeadBackToQuitWithAnAdOnlyAfterAMatch()
    {
        // Three Escapes step back from player selection to the main menu, with a 1.5-second wait
        // between them; ExistGame then prints quit.
        string lPrinted = new Game().Do(Menu(0, 1) + "\nkey Escape\nwait 1.5\nkey Escape\nwait 1.5\nkey Escape\nclick MainMenus.ExistGame");
        InOrder(lPrinted, "playerSelectionMenu active False", "fightTypeSelectionMenu active True", "teamSelectionMenu active True",
            "mainMenu active True", "quit");
        // No match has been played, so leaving the menus shows no ad.
        Assert.DoesNotContain("interstitial ad", lPrinted);

        Game lGame = new Game();
        // One finished match followed by a return home, where PlayGame opens team selection; the
        // Escape below then shows the interstitial ad.
        lGame.Do(Match(0, 0, 1) + "\nclick HUD.showHomeScreen\nwait 3.5\nclick MainMenus.PlayGame");
        InOrder(lGame.Do("key Escape"), "mainMenu active True", "interstitial ad shown");
    }

    [Fact]
    public void LinksOpenTheirPagesAndRatingIsRemembered()
    {
        Game lGame = new Game();
        string lPrinted = lGame.Do("click MainMenus.MoreGames\nclick MainMenus.RateUs\nclick MainMenus.PrivacyPolice");
        InOrder(lPrinted, "open https://play.google.com/store/apps/developer?id=Example+Studio",
            "open market://details?id=com.example.fightinggame", "rateUsBtn active False", "open http://examplestudio.example/privacy-policy");
        // After a match and a return to the main menu, the rate-us button must stay hidden because
        // it was already used.
        lPrinted = lGame.Do(Match(0, 0, 1) + "\nclick HUD.showHomeScreen\nwait 3.5");
        InOrder(lPrinted, "scene MainMenu loaded", "mainMenu active True");
        Assert.DoesNotContain("rateUsBtn active True", lPrinted);
    }

    [Fact]
    public void LoadingScreenShowsAnAdBlinksAndChangesSplashThenLoadsTheScene()
    {
        // Mode 0 takes one pick, so a single SelectPlayer starts loading; 3.5 seconds covers the
        // loading screen and the switch to GamePlay.
        string lPrinted = new Game().Do(Menu(0, 0) + "\nclick MainMenus.SelectPlayer 0\nwait 3.5");
        InOrder(lPrinted, "scene Loading loaded", "interstitial ad shown", "startText Text enabled False", "startText Text enabled True",
            "splash sprite splash", "scene GamePlay loaded");
        // The start text must toggle at least 25 times during that wait.
        Assert.True(Regex.Matches(lPrinted, "startText Text enabled").Count >= 25);
    }

    [Fact]
    public void ThreeVersusThreeSpawnsOpponentsFriendsAndThePlayer()
    {
        // Team 1 is side B and picks 1, 3 and 4 are made. The first pick becomes the player,
        // PlayerB1; the other two become friends B3 and B4. The three opponents all come from side
        // A and must all be different.
        string lPrinted = new Game().Do(Match(1, 2, 1, 3, 4));
        string[] lOpponents = Opponents(lPrinted);
        Assert.Equal(3, lOpponents.Distinct().Count());
        Assert.All(lOpponents, o => Assert.StartsWith("EnemyA", o));
        InOrder(lPrinted, "FriendB3(Clone) spawned", "FriendB4(Clone) spawned", "PlayerB1(Clone) spawned");
    }

    [Theory]
    [InlineData(0, "1000")]
    [InlineData(1, "1500")]
    [InlineData(2, "2000")]
    public void FightersReportHealthPortraitsLockOnAndSensors(int pMode, string pPlayerHealth)
    {
        Game lGame = new Game();
        // Mode 2 takes three picks and the other modes one; pick 3 always becomes the player,
        // PlayerA3.
        string lPrinted = lGame.Do(Match(0, pMode, pMode == 2 ? new[] { 3, 0, 1 } : new[] { 3 }));
        // The opponent bar always starts at 1000, while the player's health depends on the mode:
        // 1000, 1500 or 2000. The trailing newline makes the value line match in full, so 1000
        // cannot match as the start of a longer number.
        InOrder(lPrinted, "opponentImage sprite portraitB", "opponentSlider value 1000", "playerImage sprite portraitA3",
            "playerSlider maxValue " + pPlayerHealth, "playerSlider value " + pPlayerHealth + "\n");
        // Only in mode 2 is the player's lock-on disabled; only outside mode 2 is a lock-on marker
        // spawned.
        Assert.Equal(pMode == 2, lPrinted.Contains("PlayerA3(Clone) vLockOn enabled False"));
        Assert.Equal(pMode != 2, lPrinted.Contains("lockOnSprite(Clone) spawned"));
        // The number of AI sensors switched off at spawn is pMode + 1, the same as the opponent
        // count RuleTests expects; one second later the same number are switched back on.
        Assert.Equal(pMode + 1, Regex.Matches(lPrinted, "v_AISphereSensor enabled False").Count);
        Assert.Equal(pMode + 1, Regex.Matches(lGame.Do("wait 1"), "v_AISphereSensor enabled True").Count);
    }

    [Fact]
    public void CountdownRunsFrom300ToTimesUp()
    {
        Game lGame = new Game();
        // The timer runs 300 seconds, and six more seconds are enough for the fail dialog. The
        // trailing newline on "1" keeps it from matching 10 to 19.
        string lPrinted = lGame.Do(Match(0, 0, 0) + "\nwait 301\nwait 6");
        InOrder(lPrinted, "timmerTxt text 299\n", "timmerTxt text 1\n", "levelFailTitleTxt text Time's Up!", "levelFailedDialog active True");
        // Once time is up, the player's death afterwards shows no ad.
        Assert.DoesNotContain("ad shown", lGame.Do("hit PlayerA0(Clone) 5000\nwait 6"));

        lGame = new Game();
        // Killing the only opponent first stops the clock, so the next 300 seconds print no timer
        // text and no fail dialog.
        lGame.Do($"hit {Opponents(lGame.Do(Match(0, 0, 0)))[0]} 5000\nwait 6");
        lPrinted = lGame.Do("wait 300");
        Assert.DoesNotContain("timmerTxt", lPrinted);
        Assert.DoesNotContain("levelFailedDialog", lPrinted);
    }

    [Fact]
    public void DamageMovesTheBarsAndDeathsEndTheMatch()
    {
        Game lGame = new Game();
        string lOpponent = Opponents(lGame.Do(Match(0, 0, 2)))[0];
        // 300 damage on a bar of 1000 leaves 700.
        Assert.Contains("opponentSlider value 700", lGame.Do($"hit {lOpponent} 300"));
        InOrder(lGame.Do("hit PlayerA2(Clone) 5000\nwait 6"), "playerSlider value 0", "levelFailTitleTxt text You Lost!", "levelFailedDialog active True");

        lGame = new Game();
        lOpponent = Opponents(lGame.Do(Match(0, 0, 2)))[0];
        // Four seconds after the kill, time runs at 0.2 and the win dialog has not appeared yet.
        string lPrinted = lGame.Do($"hit {lOpponent} 5000\nwait 4");
        InOrder(lPrinted, "opponentSlider value 0", "time scale 0.2");
        Assert.DoesNotContain("levelCompleteDialog", lPrinted);
        // 1.5 seconds more, 5.5 seconds in all, restores normal time and shows the win dialog with
        // a single win sound.
        InOrder(lGame.Do("wait 1.5"), "time scale 1", "SoundManager plays won once", "levelCompleteDialog active True");

        lGame = new Game();
        string[] lOpponents = Opponents(lGame.Do(Match(0, 2, 0, 1, 2)));
        // In mode 2 the player dies first, so killing every opponent afterwards must not show the
        // win dialog.
        lGame.Do("hit PlayerA0(Clone) 5000\nwait 6");
        Assert.DoesNotContain("levelCompleteDialog", lGame.Do(string.Join("\n", lOpponents.Select(o => $"hit {o} 5000")) + "\nwait 6"));
    }

    [Fact]
    public void PauseSlowsTimeAndHidesTheMarkerUntilResume()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 0, 0));
        // A pause with no delay hides the joystick, nearly stops time and shows an ad; no timer
        // text is printed during the ten seconds that follow.
        string lPrinted = lGame.Do("click HUD.showLevelPausedDialogWithDelay 0\nwait 10");
        InOrder(lPrinted, "joystick active False", "time scale 0.001", "interstitial ad shown", "levelPausedDialog active True",
            "lockOnSprite(Clone) Image enabled False");
        Assert.DoesNotContain("timmerTxt", lPrinted);
        // Resuming restores time and the joystick, shows the marker again, and the timer goes on
        // printing within a second.
        InOrder(lGame.Do("click HUD.gameResumed\nwait 1"), "time scale 1", "joystick active True", "levelPausedDialog active False",
            "lockOnSprite(Clone) Image enabled True", "timmerTxt text");
    }

    [Fact]
    public void ObjectiveDialogShowsAndHides()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 0, 0));
        // With no delay, 0.2 seconds is enough for the objective dialog and its panel to appear.
        InOrder(lGame.Do("click HUD.showLevelObjectiveDialogWithDelay 0\nwait 0.2"), "dialogPanel active True", "levelObjectiveDialog active True");
        InOrder(lGame.Do("click HUD.HideObjectiveDialog"), "joystick active True", "levelObjectiveDialog active False", "dialogPanel active False");
    }

    [Fact]
    public void RestartAndNextRemoveTheFightersAndGoThroughLoading()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 0, 0));
        // Restart removes the joystick and the player, goes through the Loading scene back to
        // GamePlay, and spawns the same player again.
        InOrder(lGame.Do("click HUD.gameRestart\nwait 3.5"), "joystick destroyed", "PlayerA0(Clone) destroyed",
            "scene Loading loaded", "scene GamePlay loaded", "PlayerA0(Clone) spawned");
        // Next level also removes the player but goes through Loading to the main menu.
        InOrder(lGame.Do("click HUD.showNextLevel\nwait 3.5"), "PlayerA0(Clone) destroyed", "scene Loading loaded", "scene MainMenu loaded");
    }

    [Fact]
    public void HudRateUsClosesTheDialogAndOpensTheStore()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 0, 0));
        InOrder(lGame.Do("click HUD.showLevelRateUsDialogWithDelay 0\nwait 0.2"), "rateUsTxt text Do you want to rate us?", "rateUSDialog active True");
        // RateUs is given the name of the dialog to close before the store page opens.
        InOrder(lGame.Do("click HUD.RateUs rateUSDialog"), "rateUSDialog active False", "open market://details?id=com.example.fightinggame");
    }

    [Fact]
    public void CameraToggleFlipsTheLock()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 0, 0));
        // show prints the camera's fields. The first toggle gives True, so a match starts with the
        // camera unlocked; a second toggle turns it back.
        Assert.Contains("lockCamera = True", lGame.Do("click HUD.ToggleCameraState\nshow Main Camera"));
        Assert.Contains("lockCamera = False", lGame.Do("click HUD.ToggleCameraState\nshow Main Camera"));
    }

    [Fact]
    public void MenuEnemiesShowOneAtATime()
    {
        Game lGame = new Game();
        // The empty command returns what startup printed, where the first menu enemy is already
        // active.
        Assert.Contains("menuEnemy0 active True", lGame.Do(""));
        // The next enemy is activated before the current one is hidden.
        InOrder(lGame.Do("click MenuEnemyController.ActivateNextEnemy"), "menuEnemy1 active True", "menuEnemy0 active False");
    }

    [Fact]
    public void FriendTriggerMakesTheCompanionFollow()
    {
        Game lGame = new Game();
        lGame.Do(Match(0, 0, 0));
        // Entering the trigger destroys it and sets the companion to follow.
        InOrder(lGame.Do("enter friendTrigger\nshow companion"), "friendTrigger destroyed", "companionState = Follow");
    }
}
