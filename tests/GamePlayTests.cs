/*
 * Drives the game scene from start to finish through the host's typed commands. Each test reaches
 * a level the way a player does, through LevelSelection, and then moves objects, clicks script
 * methods and lets game time pass with waits. Results are checked through live objects, the static
 * Constants flags, PlayerPrefs and the printed output. Play and PlayFree always end by dismissing
 * the objective dialog, so a test begins with play running. The helpers Player, At and LiveBar
 * look their object up by name on each call, so they fail if that object is not live at that
 * moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : GameTest
{
    // Picks the level in LevelSelection, as a player does, then dismisses the objective.
    void Play(int episode, int level)
    {
        // Both unlock keys are written so the chosen level is open in either episode; a level past
        // the unlock value does not start, as OnlyAnUnlockedLevelStartsTheGame shows.
        PlayerPrefs.SetInt("unlockLevelPolice", level);
        PlayerPrefs.SetInt("unlockLevelPrison", level);
        Engine.LoadLevel("LevelSelection");
        // The closing 0.3 s wait covers the 0.2 s after dismissal that
        // DismissingTheObjectiveStartsPlay needs before the PauseButton appears.
        Do("wait 5", "click LevelSelectionScript.episodeButton " + episode, "click LevelSelectionScript.levelButton " + level, "wait 3",
            "click GamePlay_Script.hide_objective_dailoug", "wait 0.3");
    }

    void PlayFree(int mode)
    {
        Engine.LoadLevel("LevelSelection");
        // Episode button 3 opens the free-modes screen, and the same method then picks the mode: 4
        // for police, 5 for prison, as FreeModesStartSurvival checks.
        Do("wait 5", "click LevelSelectionScript.episodeButton 3", "click LevelSelectionScript.episodeButton " + mode, "wait 3",
            "click GamePlay_Script.hide_objective_dailoug", "wait 0.3");
    }

    static PlayerController Player()
    {
        return Find("Player").GetComponent<PlayerController>();
    }

    static Vector3 At(string name)
    {
        return Find(name).transform.position;
    }

    static float LiveBar(string enemy)
    {
        // The tests read the z scale of the first life bar as the fraction of health left: 1 when
        // unhurt, 1 - 10/15 (about 0.333) after one punch.
        return Find(enemy).GetComponent<EnemyAI>().livebars[0].localScale.z;
    }

    // Lets the game run until the player has taken a hit.
    static void WaitForHit()
    {
        int health = Player().currentHealth;
        // Steps 0.02 s at a time, at most 500 times (10 s of game time), and stops at the first
        // change in health; if no hit lands it returns without failing, and the asserts that
        // follow catch it.
        for (int i = 0; i < 500 && Player().currentHealth == health; i++)
        {
            Do("wait 0.02");
        }
    }

    [Fact]
    public void DismissingTheObjectiveStartsPlay()
    {
        Engine.LoadLevel("LevelSelection");
        Do("wait 5", "click LevelSelectionScript.episodeButton 1", "click LevelSelectionScript.levelButton 0", "wait 3");
        Assert.NotNull(Find("ObjectiveDialog"));
        // The pause button is absent while the objective is up and shows only 0.2 s after play
        // starts.
        Assert.Null(Find("PauseButton"));
        Do("click GamePlay_Script.hide_objective_dailoug");
        Assert.Null(Find("ObjectiveDialog"));
        Assert.True(Constants.Level_Playing_State);
        Do("wait 0.2");
        Assert.NotNull(Find("PauseButton"));
    }

    [Fact]
    public void PauseAndResumeByButtonAndEscape()
    {
        Play(1, 0);
        Do("click GamePlay_Script.pause_game_play");
        Assert.True(Constants.Level_Paused_State);
        Assert.False(Constants.Level_Playing_State);
        Assert.Null(Find("GP"));
        Assert.NotNull(Find("PauseDialog"));
        Assert.Contains("ad: interstitial 3", output.ToString());
        Do("click GamePlay_Script.resume_game_play");
        Assert.True(Constants.Level_Playing_State);
        Assert.Null(Find("PauseDialog"));
        // Escape toggles the pause: the first press opens the dialog, the second closes it and
        // brings GP back.
        Do("key escape");
        Assert.NotNull(Find("PauseDialog"));
        Do("key escape");
        Assert.Null(Find("PauseDialog"));
        Assert.NotNull(Find("GP"));
    }

    [Fact]
    public void GuardInsideFourAttacksOncePerCooldown()
    {
        Play(1, 4);
        Do("move Player 4.5 0 0");
        WaitForHit();
        Assert.True(Vector3.Distance(At("Guard"), At("Player")) <= 1.5f);
        // Level 4's starting health minus one blow of level 4's enemy weapon power, both read from
        // the Constants tables.
        int health = Constants.playerHealthPerLevel[4] - Constants.enemyWeaponPowerPerLevel[4];
        Assert.Equal(health, Player().currentHealth);
        // No second blow has landed by 1.4 s, but one has by 1.7 s, so the guard's cooldown lies
        // between the two (plus up to 0.02 s of polling).
        Do("wait 1.4");
        Assert.Equal(health, Player().currentHealth);
        Do("wait 0.3");
        Assert.Equal(health - Constants.enemyWeaponPowerPerLevel[4], Player().currentHealth);
    }

    [Fact]
    public void GuardsChaseAndGoHomeBeyondSeven()
    {
        Play(1, 0);
        // Half a second after the player comes near, the Guard has left its post at x = 8.
        Do("move Player 4.5 0 0", "wait 0.5");
        Assert.True(At("Guard").x < 7.9f);
        // At x = -5 the player is 13 from the post at (8, 0, 0), beyond seven, so after 4 s the
        // Guard is back within 1.5 of it.
        Do("move Player -5 0 0", "wait 4");
        Assert.True(Vector3.Distance(At("Guard"), new Vector3(8, 0, 0)) < 1.5f);
        Assert.True(At("TrackingGuard").x > -30);
    }

    [Fact]
    public void PunchKickAndBombHurtGuardsAndCountKills()
    {
        Play(1, 0);
        Constants.currentWeapon = 1;
        // The first punch is thrown at the start position, out of reach, so the Guard's bar is
        // still 1 after the player moves beside it at x = 6.5.
        Do("click PlayerController.punchButton", "wait 0.6", "move Player 6.5 0 0", "wait 0.1");
        Assert.Equal(1f, LiveBar("Guard"));
        Do("wait 1.3", "click PlayerController.punchButton", "wait 0.3");
        Assert.Equal(1 - 10 / 15f, LiveBar("Guard"), 3);
        // The kick finishes the Guard; each kill adds 1 to KillCounter and 100 to KillingCash.
        Do("wait 1.2", "click PlayerController.kickButton", "wait 0.5");
        Assert.True(Find("Guard").GetComponent<EnemyAI>().isDied);
        Assert.Equal("1", Text("KillCounter"));
        Assert.Equal("100", Text("KillingCash"));
        // Moving the bomb's particles onto TrackingGuard kills it, taking the counters to 2 and
        // 200.
        Do("move BoomParticles " + At("TrackingGuard").x + " 0 " + At("TrackingGuard").z, "wait 0.1");
        Assert.Equal("2", Text("KillCounter"));
        Assert.Equal("200", Text("KillingCash"));
    }

    [Fact]
    public void FreedCompanionFollowsIsTargetedAndItsDeathFailsTheLevel()
    {
        Play(2, 0);
        // Reaching (-10, 0, 10) frees SubPlayer, which is then added to the Guard's patrol way
        // points.
        Do("move Player -10 0 10", "wait 0.1");
        Assert.NotNull(Find("SubPlayer"));
        Assert.Contains(Find("SubPlayer").transform, Find("Guard").GetComponent<EnemyAI>().patrolWayPoints);
        Do("move Player 0 0 0", "wait 1");
        Assert.True(Vector3.Distance(At("SubPlayer"), At("Player")) < 14);
        // Bombing the companion kills it, and within 8 s the level has failed.
        Do("move BoomParticles " + At("SubPlayer").x + " 0 " + At("SubPlayer").z, "wait 8");
        Assert.True(Constants.Level_Failed_State);
        Assert.NotNull(Find("LevelFailDialog"));
    }

    [Fact]
    public void DeathInFreePlaySavesThePayAndTheBestScore()
    {
        PlayFree(5);
        Constants.currentWeapon = 10;
        for (int i = 0; i < 2; i++)
        {
            // Takes the first live prisoner that is not yet dead, so the two rounds hit different
            // prisoners.
            GameObject enemy = Engine.Live().First(g => g.name.StartsWith("Prisoner") && !g.GetComponent<EnemyAI>().isDied);
            Do("click PlayerController.punchButton", "move Player " + enemy.transform.position.x + " 0 " + enemy.transform.position.z, "wait 0.1");
        }
        Assert.Equal("2", Text("KillCounter"));
        // In free prison play a kill shows 20, so two kills give 40 rather than the 100 each of
        // the episode levels.
        Assert.Equal("40", Text("KillingCash"));
        Do("wait 40");
        Assert.NotNull(Find("LevelFailDialog"));
        Assert.Contains("sound: Level_fail", output.ToString());
        // The saved cash is 450 + 2 * 100 + 20 = 670, which is not the 40 that KillingCash showed.
        Assert.Equal(450 + 2 * 100 + 20, PlayerPrefs.GetInt("CashInHand"));
        // The best score is kept per free mode: prison mode records the 2 kills, and police mode
        // stays at 0.
        Assert.Equal(2, PlayerPrefs.GetInt("BestScoreInFreePrisonMode"));
        Assert.Equal(0, PlayerPrefs.GetInt("BestScoreInFreeMode"));
    }

    [Theory]
    [InlineData(1, "unlockLevelPolice")]
    [InlineData(2, "unlockLevelPrison")]
    public void SavePlaceCompletesTheLevel(int episode, string unlockKey)
    {
        Play(episode, 2);
        // With experience at 4, completing the level raises ExperienceLevel to 1 and leaves
        // CurrentExperience at 0.
        Constants.Exprience = 4;
        Do("move BoomParticles 8 0 0", "wait 0.1", "move Player 0 0 -24", "wait 0.1");
        Assert.NotNull(Find("LevelCompleteDialog"));
        // 450 + 100 + 100 = 650, the same cash that NextLevelStartsWithCleanFlagsAndKills finds
        // after these steps on level 0.
        Assert.Equal(450 + 100 + 100, PlayerPrefs.GetInt("CashInHand"));
        // Completing level 2 moves both currentLevel and the episode's unlock key to 3.
        Assert.Equal(3, Constants.currentLevel);
        Assert.Equal(3, PlayerPrefs.GetInt(unlockKey));
        Assert.NotNull(Find("RateDialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
        Assert.NotNull(Find("LevelUpDialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("ExperienceLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentExperience"));
    }

    [Fact]
    public void UnlocksOnlyGoUpAndTheLastLevelStaysLast()
    {
        // Level 14 is the last, so completing it leaves currentLevel and the unlock value at 14.
        Play(1, 14);
        Do("move Player 0 0 -24", "wait 0.1");
        Assert.Equal(14, Constants.currentLevel);
        Assert.Equal(14, PlayerPrefs.GetInt("unlockLevelPolice"));
        // Completing level 0 gives currentLevel 1, but the unlock stays at 5, so a completion
        // never lowers it.
        Play(1, 0);
        PlayerPrefs.SetInt("unlockLevelPolice", 5);
        Do("move Player 0 0 -24", "wait 0.1");
        Assert.Equal(1, Constants.currentLevel);
        Assert.Equal(5, PlayerPrefs.GetInt("unlockLevelPolice"));
    }

    [Fact]
    public void NextLevelStartsWithCleanFlagsAndKills()
    {
        Play(1, 0);
        // Here Next returns to LevelSelection; with 150 coins it opens the shop in MainMenu
        // instead, as the next test shows.
        Do("move BoomParticles 8 0 0", "wait 0.1", "move Player 0 0 -24", "wait 0.1", "click GamePlay_Script.next_button_pressed", "wait 5");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Do("click LevelSelectionScript.episodeButton 1", "click LevelSelectionScript.levelButton 1", "wait 3");
        Assert.Null(Find("LevelCompleteDialog"));
        Assert.NotNull(Find("ObjectiveDialog"));
        // The kill counted by the bombing on level 0 is back to 0 on level 1.
        Assert.Equal(0, Constants.enemyDiedCouter);
        Assert.Equal(650, PlayerPrefs.GetInt("CashInHand"));
    }

    [Fact]
    public void NextOpensTheShopWhenAWeaponIsAffordable()
    {
        PlayerPrefs.SetInt("CoinInHand", 150);
        Play(1, 0);
        Do("move Player 0 0 -24", "wait 0.1", "click GamePlay_Script.next_button_pressed", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(Find("WeaponsShop"));
    }

    [Fact]
    public void RestartReplaysTheLevelAndHomeClearsTheModes()
    {
        Play(2, 1);
        Do("move Player 0 0 -24", "wait 0.1", "click GamePlay_Script.restart_game_play", "wait 3");
        Assert.Equal(1, Constants.currentLevel);
        Assert.NotNull(Find("ObjectiveDialog"));
        Assert.False(Constants.Level_Completed_State);
        // Home loads MainMenu and clears the Prison_Mode that episode 2 set.
        Do("click GamePlay_Script.home");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(Constants.Prison_Mode);
    }

    [Fact]
    public void FreePlaySpawnsAtThePointsInTurnUpToTheLimit()
    {
        Engine.LoadLevel("LevelSelection");
        Do("wait 5", "click LevelSelectionScript.episodeButton 3", "click LevelSelectionScript.episodeButton 4", "wait 0.04");
        // Positions are compared as strings, which round each axis to two decimals through
        // Vector3.ToString.
        Assert.Equal(new Vector3(15, 0, 0).ToString(), At("PoliceMan1").ToString());
        Assert.Null(Find("PoliceMan2"));
        Do("wait 1");
        Assert.Equal(new Vector3(-15, 0, 0).ToString(), At("PoliceMan2").ToString());
        Do("wait 5");
        // Three police men exist by 6 s, spawned in turn at the spawn points, and no prisoner
        // appears in police free play.
        Assert.Equal(3, Engine.Live().Count(g => g.name.StartsWith("PoliceMan")));
        Assert.Null(Find("Prisoner1"));
    }

    [Fact]
    public void CameraSwitchesZoomsAndShowsTheMedicalBox()
    {
        Play(1, 0);
        Transform camera = Find("MainCamera").transform;
        // The switched camera sits at height 2.9 under a parent pitched to 90; switching back
        // restores 5 and 40.
        Do("click GamePlay_Script.SwitchMainCamera SwitchCamButton", "wait 1");
        Assert.Equal(2.9f, camera.localPosition.y, 3);
        Assert.Equal(90f, camera.parent.eulerAngles.x, 3);
        // Zooming out lifts the parent to 8.8, and it is back at 0 two seconds later.
        Do("click GamePlay_Script.ZoomOutCamera ZoomCamBTN", "wait 0.5");
        Assert.Equal(8.8f, camera.parent.localPosition.y, 3);
        Do("wait 2");
        Assert.Equal(0f, camera.parent.localPosition.y, 3);
        Do("click GamePlay_Script.SwitchMainCamera SwitchCamButton", "wait 1");
        Assert.Equal(5f, camera.localPosition.y, 3);
        Assert.Equal(40f, camera.parent.eulerAngles.x, 3);
        // The medical box camera is still live at 4.9 s and gone by 5.1 s.
        Do("click GamePlay_Script.showMedicalBoxCam", "wait 4.9");
        Assert.NotNull(Find("MedicalBoxCam"));
        Do("wait 0.2");
        Assert.Null(Find("MedicalBoxCam"));
    }

    [Fact]
    public void ArrowBlinksOnPoliceLevelZeroAndTheGateOpensAndCloses()
    {
        Play(1, 0);
        // Samples MapArrow's height every 0.1 s for 3 s: it reaches 70 within the first 1.5 s and
        // stays at 80 from 2 s on.
        float[] heights = Enumerable.Range(0, 30).Select(i =>
        {
            Do("wait 0.1");
            return At("MapArrow").y;
        }).ToArray();
        Assert.Contains(70f, heights.Take(15));
        Assert.All(heights.Skip(20), y => Assert.Equal(80f, y));
        // At (5, 0, 5) the gate lifts to 0.5, drops to 0 after the player has been away for 5 s,
        // and lifts again on return.
        Do("move Player 5 0 5", "wait 0.1");
        Assert.Equal(0.5f, At("Gate").y);
        Do("move Player 0 0 0", "wait 5");
        Assert.Equal(0f, At("Gate").y);
        Do("move Player 5 0 5", "wait 0.1");
        Assert.Equal(0.5f, At("Gate").y);
    }
}
