/*
 * Checks the level selection scene through the same typed commands: the episode and level buttons,
 * back and escape, the in-app store and unlock-all. Each test loads the scene, waits 5 s, and then
 * reads which screens are live, the sprites of the fifteen level buttons, PlayerPrefs and
 * Constants. Purchases go through only when GSSInAppPurchases.answersPaid is set, and GameTest
 * clears it before each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : GameTest
{
    void OpenLevelSelection()
    {
        Engine.LoadLevel("LevelSelection");
        Do("wait 5");
    }

    static string[] Sprites()
    {
        // Sprite names of Level1 to Level15: an open level shows its own name, and a closed one
        // shows Locked.
        return Enumerable.Range(1, 15).Select(i => Find("Level" + i).GetComponent<Image>().sprite.name).ToArray();
    }

    [Fact]
    public void EpisodesLockTheLevelsPastTheUnlockedOne()
    {
        PlayerPrefs.SetInt("unlockLevelPolice", 2);
        PlayerPrefs.SetInt("unlockLevelPrison", 14);
        OpenLevelSelection();
        Do("click LevelSelectionScript.episodeButton 1");
        Assert.Null(Find("EpisodeScreen"));
        // An unlock value of 2 opens levels 1 to 3 (indexes 0 to 2), so the value is the last open
        // index.
        Assert.Equal(new[] { "Level1", "Level2", "Level3", "Locked" }, Sprites().Take(4));
        Assert.Equal("Locked", Sprites()[14]);
        Assert.NotNull(Find("UnlockAllButton"));
        Do("click LevelSelectionScript.backButton", "click LevelSelectionScript.episodeButton 2");
        // A prison unlock of 14 opens all fifteen levels and hides UnlockAllButton.
        Assert.DoesNotContain("Locked", Sprites());
        Assert.Null(Find("UnlockAllButton"));
    }

    [Fact]
    public void OnlyAnUnlockedLevelStartsTheGame()
    {
        PlayerPrefs.SetInt("unlockLevelPolice", 2);
        OpenLevelSelection();
        // Level button 3 is past the unlock of 2, so the scene stays; button 2 loads GamePlay in
        // police mode.
        Do("click LevelSelectionScript.episodeButton 1", "click LevelSelectionScript.levelButton 3");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Do("click LevelSelectionScript.levelButton 2");
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal(2, Constants.currentLevel);
        Assert.True(Constants.Police_Mode);
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(5, false)]
    public void FreeModesStartSurvival(int mode, bool police)
    {
        OpenLevelSelection();
        Do("click LevelSelectionScript.episodeButton 3");
        Assert.NotNull(Find("FreeModesScreen"));
        Do("click LevelSelectionScript.episodeButton " + mode, "wait 0.1");
        Assert.NotNull(Find("FreePlay(Clone)"));
        Assert.True(Constants.Free_Play_Mode);
        Assert.Equal(police, Constants.Free_Police_Mode);
        Assert.Equal(!police, Constants.Free_Prison_Mode);
        Do("wait 3");
        // The objective text names the enemies of the chosen mode.
        Assert.Contains(police ? "kill all the guards" : "kill all the prisoners", Text("ObjTxt"));
    }

    [Fact]
    public void BackClosesTheStoreThenTheEpisodeThenLeaves()
    {
        OpenLevelSelection();
        // Escape closes the store first, then the level screen, and from EpisodeScreen it shows
        // the exit ad and loads MainMenu.
        Do("click LevelSelectionScript.episodeButton 1", "click LevelSelectionScript.HideAndShowInAppStoreScreen", "key escape");
        Assert.Null(Find("InAppStore"));
        Assert.NotNull(Find("LevelsScreen"));
        Do("key escape");
        Assert.NotNull(Find("EpisodeScreen"));
        Do("click LevelSelectionScript.episodeButton 3", "click LevelSelectionScript.backButton");
        Assert.NotNull(Find("EpisodeScreen"));
        Do("key escape");
        Assert.Contains("ad: exit ad", output.ToString());
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void UnpaidStoreChangesNothing()
    {
        OpenLevelSelection();
        // Unpaid, pack 6 leaves cash at 450 and unlock-all is canceled, so level 2 stays locked
        // and no unlock pref is written.
        Do("click LevelSelectionScript.episodeButton 1", "click LevelSelectionScript.BuyCoinsAndCash 6", "click LevelSelectionScript.unlockAllButtonPressed");
        Assert.Contains("Unlock All(Levels) InApp Canceled", output.ToString());
        Assert.Equal("450", Text("CashInHand"));
        Assert.Equal("Locked", Sprites()[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("unlockLevelPolice"));
    }

    [Fact]
    public void PaidStoreCreditsPacksAndUnlocksTheEpisode()
    {
        OpenLevelSelection();
        GSSInAppPurchases.answersPaid = true;
        // Once paid, packs 2 and 6 bring coins to 700 and cash from 450 to 2450.
        Do("click LevelSelectionScript.BuyCoinsAndCash 2", "click LevelSelectionScript.BuyCoinsAndCash 6");
        Assert.Equal("700", Text("CoinInHand"));
        Assert.Equal("2450", Text("CashInHand"));
        Do("click LevelSelectionScript.episodeButton 2", "click LevelSelectionScript.unlockAllButtonPressed");
        // Unlock-all sets the episode's unlock to 14, which shows as 15/15; police, never raised
        // from 0, shows 1/15.
        Assert.Equal(14, PlayerPrefs.GetInt("unlockLevelPrison"));
        Assert.DoesNotContain("Locked", Sprites());
        Assert.Null(Find("UnlockAllButton"));
        OpenLevelSelection();
        Assert.Equal("15/15", Text("PrisonProgress"));
        Assert.Equal("1/15", Text("PoliceProgress"));
    }
}
