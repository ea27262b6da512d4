/*
 * Drives the level-selection scene. It plays a looping loading animation, then lets the player
 * move between the episode, level and free-mode panels. It loads the gameplay scene once the
 * chosen mode and level are written into the static Constants flags. Start clears those flags and
 * reads progress, cash, coins and experience from PlayerPrefs into the bars and texts. The mode
 * flags then steer backButton and the purchase callbacks, so navigation and purchases depend on
 * which episode was entered last. Purchases go out through handlerIAPItem, and PurchaseSuccessful
 * applies the reward for Constants.CurrentInAppPackage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

using System;

public class LevelSelectionScript : MonoBehaviour, IGSSInAppPurchases
{

    /// <summary>
    /// Level buttons indexed by level number; index 0 is never drawn as a level in
    /// ShowLevelsScreen, so its loops start at 1.
    /// </summary>
    public Transform[] level;
    public PELDERIXInAppPurchases pelderixInApp;

    public GameObject loadingScreen, episodeSceen, levelsScreen, freeModesScreen,
        commonBar, levelProgressBar, prisonLevelProgressBar, policeLevelProgressBar, inAppStore,
        unlockAllLevelBtn, backBtn, cashInHandTxt, coinInHandTxt, bestScoreFreeModeTxt,
        levelProgressTxt, prisonLevelProgressTxt, policeLevelProgressTxt, inAppStoreScreen,
        bestScoreFreePoliceTxt, bestScoreFreePrisonTxt;
    public int random_loading_number, length_loading_game_object;
    /// <summary>
    /// Sprites aligned with the level buttons by index; index 0 is the sprite used for every locked
    /// level.
    /// </summary>
    public Sprite[] level_info;
    /// <summary>
    /// Highest unlocked level index for each episode, read from PlayerPrefs in showLevelProgress
    /// and raised to the last level by an unlock-all purchase.
    /// </summary>
    private int policeUnlockedLevel, prisonUnlickedLevel;
    void Awake()
    {
        GameObject.Find("MM").GetComponent<AudioSource>().mute = false;
        loadingScreen.gameObject.SetActive(true);
        // The integer overload of Range excludes its upper bound, so the animation runs one or two
        // cycles.
        random_loading_number = UnityEngine.Random.Range(1, 3);
        Debug.Log("+++" + loadingScreen);
        length_loading_game_object = loadingScreen.transform.childCount;
        StartCoroutine(loadScreenDisplay());



    }

    /// <summary>
    /// Lights the loading screen's children one at a time every half second, then hides them all,
    /// repeating random_loading_number times. With 4 children and 2 cycles that is 8 waits, about 4
    /// seconds, before the episode panel, bar and back button appear.
    /// </summary>
    System.Collections.IEnumerator loadScreenDisplay()
    {
        for (int j = 0; j < random_loading_number; j++)
        {
            for (int i = 0; i < length_loading_game_object; i++)
            {
                loadingScreen.transform.GetChild(i).gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }

            for (int i = 0; i < length_loading_game_object; i++)
            {
                loadingScreen.transform.GetChild(i).gameObject.SetActive(false);
            }
        }


        loadingScreen.SetActive(false);

        episodeSceen.SetActive(true);
        commonBar.SetActive(true);
        backBtn.SetActive(true);


    }
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("ChartBoastPart", 1);

        // Every mode flag and the current level are cleared on entry, so flags left from an
        // earlier game cannot select a panel or gate levels here.
        Constants.Police_Mode = false;
        Constants.Prison_Mode = false;
        Constants.Free_Play_Mode = false;
        Constants.Free_Police_Mode = false;
        Constants.Free_Prison_Mode = false;
        Constants.currentLevel = 0;

        ShowExprienceProgress();
        showLevelProgress();
        showCashInHand();
        showCoinInHand();

        int bestScoreFree = PlayerPrefs.GetInt("BestScoreInFreeMode", 0);
        int bestScorePrison = PlayerPrefs.GetInt("BestScoreInFreePrisonMode", 0);

        // The combined best-score text shows the larger of the two stored free-mode scores; on a
        // tie both are equal, so the else branch gives the same value.
        if (bestScoreFree > bestScorePrison)
        {
            bestScoreFreeModeTxt.GetComponent<Text>().text = string.Empty + bestScoreFree;

        }
        else
        {
            bestScoreFreeModeTxt.GetComponent<Text>().text = string.Empty + bestScorePrison;
        }
        bestScoreFreePoliceTxt.GetComponent<Text>().text = string.Empty + bestScoreFree;
        bestScoreFreePrisonTxt.GetComponent<Text>().text = string.Empty + bestScorePrison;


    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The exit ad is skipped only when the stored MAds value is 1; the back navigation
            // runs either way.
            if (PlayerPrefs.GetInt("MAds", 0) != 1)
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
                ConsoliGSSUtills.showExitAd();
            }
            backButton();
        }
    }



    #region Buttons

    /// <summary>
    /// Episodes 1 and 2 open the level grid for the police or prison story, and 3 opens the
    /// free-mode panel. Values 4 and 5 start the free police or prison game at level 0 straight
    /// away. Any other value does nothing.
    /// </summary>
    public void episodeButton(int episode)
    {
        if (episode == 1)
        {
            Debug.Log("EP1");
            Constants.Police_Mode = true;
            ShowLevelsScreen(episode);
        }
        else if (episode == 2)
        {
            Debug.Log("EP2");
            Constants.Prison_Mode = true;
            ShowLevelsScreen(episode);
        }
        else if (episode == 3)
        {
            Debug.Log("Free Modes Screen");
            Constants.Free_Play_Mode = true;
            ShowFreeModesScreen();
        }
        else if (episode == 4)
        {//Only For Free Mode
            Debug.Log("Free Mode Screen Option#01");
            Constants.Free_Police_Mode = true;
            Constants.currentLevel = 0;
            GameObject.Find("MM").GetComponent<AudioSource>().mute = true;
            loadingScreen.SetActive(true);
            StartCoroutine(loadScreenDisplay());
            Application.LoadLevel("GamePlay");

        }
        else if (episode == 5)
        {//Only For Free Mode
            Debug.Log("Free Mode Screen Option#02");
            Constants.Free_Prison_Mode = true;
            Constants.currentLevel = 0;
            GameObject.Find("MM").GetComponent<AudioSource>().mute = true;
            loadingScreen.SetActive(true);
            StartCoroutine(loadScreenDisplay());
            Application.LoadLevel("GamePlay");
        }
    }

    void ShowFreeModesScreen()
    {
        episodeSceen.SetActive(false);
        freeModesScreen.SetActive(true);
    }
    void ShowEpisodeScreen()
    {
        freeModesScreen.SetActive(false);
        levelsScreen.SetActive(false);
        episodeSceen.SetActive(true);
    }
    void ShowLevelsScreen(int episode)
    {
        episodeSceen.SetActive(false);

        if (episode == 1)
        {
            // When every level past index 0 is already unlocked, the unlock-all offer is hidden.
            if (policeUnlockedLevel >= level.Length - 1)
            {
                unlockAllLevelBtn.SetActive(false);
            }
            Constants.Police_Mode = true;
            Debug.Log("EP1:MLvl " + policeUnlockedLevel);
            for (int i = 1; i < level.Length; i++)
            {

                // Example: with six buttons and policeUnlockedLevel 2, buttons 1 and 2 get their
                // own sprites and buttons 3 to 5 get the locked sprite.
                if (i <= policeUnlockedLevel)
                {
                    level[i].gameObject.GetComponent<Image>().sprite = level_info[i];
                }
                else
                {
                    level[i].gameObject.GetComponent<Image>().sprite = level_info[0];
                }
            }
        }
        else if (episode == 2)
        {
            if (prisonUnlickedLevel >= level.Length - 1)
            {
                unlockAllLevelBtn.SetActive(false);
            }
            Constants.Prison_Mode = true;
            Debug.Log("EP2:MLvl " + prisonUnlickedLevel);
            for (int i = 1; i < level.Length; i++)
            {
                if (i <= prisonUnlickedLevel)
                {
                    level[i].gameObject.GetComponent<Image>().sprite = level_info[i];
                }
                else
                {
                    level[i].gameObject.GetComponent<Image>().sprite = level_info[0];
                }
            }
        }
        levelsScreen.SetActive(true);

    }

    /// <summary>
    /// Taps on locked levels are ignored. The level must not exceed the unlocked index of the
    /// episode whose flag is set, and with neither flag set nothing loads.
    /// </summary>
    public void levelButton(int pLevel)
    {
        if (!((Constants.Police_Mode && pLevel <= policeUnlockedLevel) || (Constants.Prison_Mode && pLevel <= prisonUnlickedLevel)))
            return;


        loadingScreen.SetActive(true);

        StartCoroutine(loadScreenDisplay());

        levelsScreen.SetActive(false);
        episodeSceen.SetActive(false);
        commonBar.SetActive(false);
        backBtn.SetActive(false);
        loadingScreen.SetActive(true);

        Debug.Log("Lvl" + pLevel);

        // The chosen level travels to the GamePlay scene through this static value.
        Constants.currentLevel = pLevel;
        
        GameObject.Find("MM").GetComponent<AudioSource>().mute = true;
        Application.LoadLevel("GamePlay");
    }

    /// <summary>
    /// Steps back one layer. An open store closes first, and an episode or free-mode panel clears
    /// its flag and returns to the episode panel. From the episode panel itself, the main menu
    /// scene is loaded.
    /// </summary>
    public void backButton()
    {
        if (inAppStoreScreen.activeSelf)
        {
            HideAndShowInAppStoreScreen();
        }
        else
        {
            if (Constants.Prison_Mode || Constants.Police_Mode)
            {
                Constants.Prison_Mode = false;
                Constants.Police_Mode = false;

                ShowEpisodeScreen();
            }
            else if (Constants.Free_Play_Mode)
            {
                Constants.Free_Play_Mode = false;

                ShowEpisodeScreen();
            }
            else
            {

                Application.LoadLevel("MainMenu");
            }


        }

    }





    #endregion

    /// <summary>
    /// Acts only when the returned id matches the package recorded in CurrentInAppPackage. Indices
    /// 1 to 5 add coins, 6 to 10 add cash, and 12 or 13 unlock every level of the episode whose
    /// flag is set; new totals are saved and redrawn. Example: package 3 adds
    /// inAppPackagesRewards[3] to CoinsInHand before storing it under CoinInHand.
    /// </summary>
    public void PurchaseSuccessful(string Id)
    {
        if (Constants.inAppPackages[Constants.CurrentInAppPackage] == Id)
        {
            if (Constants.CurrentInAppPackage > 0 && Constants.CurrentInAppPackage < 6)
            {
                Constants.CoinsInHand = Constants.CoinsInHand + Constants.inAppPackagesRewards[Constants.CurrentInAppPackage];
                PlayerPrefs.SetInt("CoinInHand", Constants.CoinsInHand);

                showCoinInHand();


            }
            else if (Constants.CurrentInAppPackage > 5 && Constants.CurrentInAppPackage < 11)
            {
                Constants.CashInHand = Constants.CashInHand + Constants.inAppPackagesRewards[Constants.CurrentInAppPackage];
                PlayerPrefs.SetInt("CashInHand", Constants.CashInHand);
                showCashInHand();
            }
            else if (Constants.CurrentInAppPackage >= 12 && Constants.CurrentInAppPackage <= 13)
            {
                if (Constants.Police_Mode && Id == Constants.inAppPackages[Constants.CurrentInAppPackage])
                {
                    // Writing TotalLevelInEachEpisode - 1 marks the last level as unlocked, and
                    // redrawing the grid shows every level open.
                    PlayerPrefs.SetInt("unlockLevelPolice", Constants.TotalLevelInEachEpisode - 1);
                    policeUnlockedLevel = Constants.TotalLevelInEachEpisode - 1;
                    ShowLevelsScreen(1);
                }
                else if (Constants.Prison_Mode && Id == Constants.inAppPackages[Constants.CurrentInAppPackage])
                {
                    PlayerPrefs.SetInt("unlockLevelPrison", Constants.TotalLevelInEachEpisode - 1);
                    prisonUnlickedLevel = Constants.TotalLevelInEachEpisode - 1;
                    ShowLevelsScreen(2);
                }
            }
            PlayerPrefs.Save();
        }






    }

    /// <summary>
    /// A cancellation changes no state; only the first two SKUs are logged.
    /// </summary>
    public void PurchaseCanceled(string Id)
    {
        if (pelderixInApp.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[1].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }


    }

    public void unlockAllButtonPressed()
    {
        // Package 12 is the police unlock-all, and 13 is used otherwise, which covers the prison
        // episode.
        Constants.CurrentInAppPackage = 13;
        if (Constants.Police_Mode)
        {
            Constants.CurrentInAppPackage = 12;
        }

        handlerIAPItem(Constants.inAppPackages[Constants.CurrentInAppPackage]);
    }

    public void handlerIAPItem(string id)
    {




        // This component is passed as the IGSSInAppPurchases receiver for the purchase of id.
        PELDERIXInAppPurchases.PurchaseItem(id, this);



    }




    /// <summary>
    /// Bars and texts show the unlocked index plus one out of level.Length. With prison index 2 and
    /// six buttons, the text reads 3/6 and the slider sits at 3 of 6.
    /// </summary>
    private void showLevelProgress()
    {
        policeUnlockedLevel = PlayerPrefs.GetInt("unlockLevelPolice", 0);
        prisonUnlickedLevel = PlayerPrefs.GetInt("unlockLevelPrison", 0);

        prisonLevelProgressBar.GetComponent<Slider>().maxValue = level.Length;
        prisonLevelProgressBar.GetComponent<Slider>().value = prisonUnlickedLevel + 1;

        policeLevelProgressBar.GetComponent<Slider>().maxValue = level.Length;
        policeLevelProgressBar.GetComponent<Slider>().value = policeUnlockedLevel + 1;

        prisonLevelProgressTxt.GetComponent<Text>().text = string.Empty + (prisonUnlickedLevel + 1) + "/" + level.Length;
        policeLevelProgressTxt.GetComponent<Text>().text = string.Empty + (policeUnlockedLevel + 1) + "/" + level.Length;

    }


    private void showCashInHand()
    {
        // Without a stored value, the player starts with Constants.DefaultCashInHand.
        Constants.CashInHand = PlayerPrefs.GetInt("CashInHand", Constants.DefaultCashInHand);
        cashInHandTxt.GetComponent<Text>().text = string.Empty + Constants.CashInHand;
    }

    private void showCoinInHand()
    {
        Constants.CoinsInHand = PlayerPrefs.GetInt("CoinInHand", 0);
        coinInHandTxt.GetComponent<Text>().text = string.Empty + Constants.CoinsInHand;
    }
    /// <summary>
    /// Stored experience values override the current Constants values. ExprienceBase at the current
    /// experience level gives the target shown as the bar's maximum and after the slash.
    /// </summary>
    private void ShowExprienceProgress()
    {
        Constants.ExprienceLevel = PlayerPrefs.GetInt("ExperienceLevel", Constants.ExprienceLevel);
        Constants.Exprience = PlayerPrefs.GetInt("CurrentExperience", Constants.Exprience);
        levelProgressTxt.GetComponent<Text>().text = Constants.Exprience + "/" + Constants.ExprienceBase[Constants.ExprienceLevel];
        levelProgressBar.GetComponent<Slider>().maxValue = Constants.ExprienceBase[Constants.ExprienceLevel];
        levelProgressBar.GetComponent<Slider>().value = Constants.Exprience;
    }


    /// <summary>
    /// Toggles the store. Inside an episode, the unlock-all button is hidden while the store is
    /// open and shown again on close.
    /// </summary>
    public void HideAndShowInAppStoreScreen()
    {
        if (inAppStoreScreen.activeSelf)
        {
            inAppStoreScreen.SetActive(false);
            if (Constants.Police_Mode || Constants.Prison_Mode)
            {
                unlockAllLevelBtn.SetActive(true);
            }
        }
        else
        {
            if (Constants.Police_Mode || Constants.Prison_Mode)
            {
                unlockAllLevelBtn.SetActive(false);
            }

            inAppStoreScreen.SetActive(true);
        }


    }

    /// <summary>
    /// The package index is kept in CurrentInAppPackage so PurchaseSuccessful can pick the reward
    /// range for the returned id.
    /// </summary>
    public void BuyCoinsAndCash(int pPackage)
    {


        Constants.CurrentInAppPackage = pPackage;
        handlerIAPItem(Constants.inAppPackages[Constants.CurrentInAppPackage]);
    }



}
