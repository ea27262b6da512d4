/*
 * Checks what the first scenes show on a fresh start: the menu's loading screen and default money,
 * level selection's episode progress, and the first police level's mission text.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MainMenuOpensWithDefaultMoney()
    {
        Engine.LoadLevel("MainMenu");
        // The loading screen is up right after loading and gone by half a second.
        Assert.NotNull(Find("LoadingScreen"));
        Do("wait 0.5");
        Assert.Null(Find("LoadingScreen"));
        Assert.NotNull(Find("PlayButton"));
        Assert.Equal("450", Text("CashInHand"));
        Assert.Equal("0", Text("CoinInHand"));
        Assert.Equal("0/5", Text("LevelProgress"));
    }

    [Fact]
    public void LevelSelectionOpensOnTheEpisodes()
    {
        Engine.LoadLevel("MainMenu");
        Do("click Main_Menu_Script.playButton", "wait 5");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Assert.NotNull(Find("EpisodeScreen"));
        Assert.Equal("1/15", Text("PoliceProgress"));
        Assert.Equal("1/15", Text("PrisonProgress"));
    }

    [Fact]
    public void PoliceLevelZeroShowsItsMission()
    {
        Engine.LoadLevel("LevelSelection");
        Do("wait 5", "click LevelSelectionScript.episodeButton 1", "click LevelSelectionScript.levelButton 0", "wait 3");
        Assert.NotNull(Find("StoryLevel(Clone)"));
        // Episode 1, level 0 should show the first police mission.
        Assert.Equal(Constants.PoliceMission[0], Text("ObjTxt"));
    }
}
