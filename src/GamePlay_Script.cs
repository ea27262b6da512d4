/*
 * Runs one gameplay scene. Awake resets the shared Constants level flags and starts a coroutine
 * that flashes the loading-screen children, hides them, waits two seconds and opens the objective
 * dialog. Dismissing that dialog brings the gameplay buttons back and sets the playing flag.
 * Update polls Constants every frame, so when other scripts set the failed or completed flag, the
 * matching dialog opens once; the completion path pays cash, advances and unlocks levels, adds
 * experience and saves all of it to PlayerPrefs. The camera buttons run coroutines that restart
 * themselves once per step and share one step counter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlay_Script : MonoBehaviour
{

    public GameObject objective_dailoug;
    public GameObject RateDialog;
    public GameObject medicalBoxCam;

    //GamePlay Buttons
    public GameObject[] GP_Buttons;

    //Loading screen of game
    public GameObject loading_screen;
    public GameObject pause_dailoug;
    public GameObject level_fail;
    public GameObject level_complete;
    public GameObject level_up;

    //Setting Sound Objects for Game
    private GameObject GP_sound;
    /// <summary>
    /// Set by whichever end handler runs first; after that both the fail and the complete handler
    /// return at once, so a level can neither pay out twice nor show both dialogs.
    /// </summary>
    private bool level_complete_or_fail_event = false;
    /// <summary>
    /// Lets showAds request the end-of-level interstitial at most once per scene load.
    /// </summary>
    private bool displayAdsOnce = false;
    /// <summary>
    /// Set when completing the level could not move currentLevel past the last index;
    /// restart_game_play reads it so it does not step back a level that was never advanced.
    /// </summary>
    private bool isLastLevelCompleted = false;

    /// <summary>
    /// Assigned in Awake from Random.Range(1, 2) with integer arguments, whose upper bound is
    /// exclusive, so the loading animation makes exactly one pass.
    /// </summary>
    private int random_loading_number;
    //Loading Screens List lenght
    private int length_loading_game_object;

    /// <summary>
    /// Latches for Update, so each end dialog method is entered once even though the Constants flag
    /// stays true on every later frame.
    /// </summary>
    public bool test_fail = false;
    public bool test_complete = false;

    public Material CoinsWeapon, CashWeapon;

    public GameObject MyMainCamera;
    public GameObject ZoomCamBTN;

    /// <summary>
    /// mZoomCamera records which of the two camera poses is current and flips after each full move;
    /// startChangeCam is true while a zoom-out and zoom-in round trip is running.
    /// </summary>
    bool mZoomCamera, startChangeCam;
    /// <summary>
    /// Step count shared by both camera animations; each public camera entry point resets it to
    /// zero before starting.
    /// </summary>
    private int counter;

    /// <summary>
    /// Pitch applied while leaving the zoomed pose; SwitchMainCamera resets it to 90, and it drops
    /// 2.5 per step.
    /// </summary>
    private float camVal = 90;

    //This function is called as soon as the game_play scene loads
    void Awake()
    {
        loading_screen.SetActive(true);
        //Unload all unused assets from memory
        Resources.UnloadUnusedAssets();
        // Number of loading screen cycles
        random_loading_number = UnityEngine.Random.Range(1, 2);
        //Get chile count of loading_screen
        length_loading_game_object = loading_screen.transform.childCount;

        //Setting timeScale 1
        Time.timeScale = 1;

        // A level starts with every level flag false and no kills
        Constants.Level_Failed_State = false;
        Constants.Level_Completed_State = false;
        Constants.Level_Paused_State = false;
        Constants.Level_Home_State = false;
        Constants.Level_Playing_State = false;
        Constants.enemyDiedCouter = 0;

        //Setting GP_Sound
        GP_sound = GameObject.Find("GP").gameObject;

        // StartCoroutine runs the coroutine synchronously up to its first yield, so the buttons
        // are already hidden and the first loading image shown before Start runs.
        StartCoroutine(loadingScreen());
    }

	// Use this for initialization
	void Start () {

        Constants.isVisitGame = true;
        ConsoliGSSUtills.hideBanner();

        //Chartboost Parts
        PlayerPrefs.SetInt("ChartBoastPart", 1);

    }

    // Update is called once per frame
    void Update()
    {
        // Escape, which is also the Android back key, requests the exit ad unless PlayerPrefs
        // "MAds" is 1; this happens on top of the pause or resume toggle below.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            if (PlayerPrefs.GetInt("MAds", 0) != 1)
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
                ConsoliGSSUtills.showExitAd();
            }
        }

        // The else makes one Escape press either pause or resume: pausing sets Level_Paused_State,
        // and a separate if would resume again in the same frame.
        if (Constants.Level_Playing_State && UnityEngine.Input.GetKeyDown(KeyCode.Escape) == true)
        {
            pause_game_play();
        }
        else if (Constants.Level_Paused_State && UnityEngine.Input.GetKeyDown(KeyCode.Escape) == true)
        {
            resume_game_play();
        }


        // Other scripts end the level only by setting these Constants flags; this polling is what
        // turns them into the fail or complete dialog.
        if (Constants.Level_Failed_State == true && test_fail == false)
        {
            test_fail = true;
            level_fail_dailoug();
        }

        if (Constants.Level_Completed_State == true && test_complete == false)
        {
            test_complete = true;
            level_complete_dailoug();
        }
    }


    //Function Hide And Show All Game Play Buttons
    public void hide_and_show_all_game_play_buttons(bool isState)
    {
        // Applies the same state to every entry, in array order; an empty array changes nothing.
        foreach (GameObject buttons in GP_Buttons)
        {
            buttons.SetActive(isState);
        }
    }

    // Cycles through the loading screen images, then shows the objective dialog
    IEnumerator loadingScreen()
    {
        //Before loading the level all game_play buttons are disable
        hide_and_show_all_game_play_buttons(false);
        //setting loading screen Active true
        loading_screen.SetActive(true);

        //This Loop is loop to (random_loading_number)
        for (int j = 0; j < random_loading_number; j++)
        {
            //This Loop is Loop to (length_loading_game_object)
            for (int i = 0; i < length_loading_game_object; i++)
            {
                //Activate Loading Screen Ui
                loading_screen.transform.GetChild(i).gameObject.SetActive(true);
                // Delay of 0.01 sec
                yield return new WaitForSeconds(0.01f);
            }

            //This Loop is used to again de-activate all loadingscreen ui in loading_screen object
            for (int i = 0; i < length_loading_game_object; i++)
            {
                // Hiding every child after each pass lets the next pass reveal them again from the
                // first; with ten children, a pass takes at least ten 0.01 s waits.
                loading_screen.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        loading_screen.SetActive(false);

        // The buttons stay hidden through this two-second pause, because loadingScreen hid them at
        // its start.
        yield return new WaitForSeconds(2.0f);
        display_objective_dailoug();
    }

    //Displaying Objective Dialoug
    void display_objective_dailoug()
    {
        //Level is played, all game_play buttons are disable
        hide_and_show_all_game_play_buttons(false);
        //objective_dailoug is Activated
        objective_dailoug.SetActive(true);

        //This function is to show objective text
        objective_text();
    }

    //This is called when the button is pressed
    public void hide_objective_dailoug()
    {
        
        // Finds the shared click sound by the scene object name "Button"; every button handler
        // here uses the same lookup.
        GameObject.Find("Button").GetComponent<AudioSource>().Play();
        //objective_dailoug is De-Activated
        objective_dailoug.GetComponent<DialogAnimation>().exitAnimation();

        //This Function is Called to active button after objective_doalog is disabled
        StartCoroutine(disable_game_play_buttons_on_start(0.2f));

        // Only after this flag is set does Escape pause the game; before the objective is
        // dismissed, Escape only reaches the exit-ad check.
        Constants.Level_Playing_State = true;
    }

    // This function shows the text on the objective_dialog_box
    void objective_text()
    {
        GameObject.Find("ObjTxt").GetComponent<Text>().text = Constants.getMissionText();
    }

    /// <summary>
    /// Brings the buttons back disable_time seconds later, 0.2 s when called from
    /// hide_objective_dailoug, so they appear a short time after the dialog's exit animation has
    /// started.
    /// </summary>
    IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        yield return new WaitForSeconds(disable_time);
        hide_and_show_all_game_play_buttons(true);
    }

    /// <summary>
    /// Pausing works through the Constants flags, the GP sound object and the pause dialog;
    /// Time.timeScale is not changed here.
    /// </summary>
    public void pause_game_play()
    {
        //showing ad when pause		
        if (PlayerPrefs.GetInt("MAds", 0) != 1)
        {
            // Skipped when PlayerPrefs "MAds" is 1, the same check Update uses for the exit ad.
            ConsoliGSSUtills.showAd(3);
        }

        GameObject.Find("Button").GetComponent<AudioSource>().Play();

        // Swapping the two flags makes the next Escape in Update resume instead of pause.
        Constants.Level_Paused_State = true;
        Constants.Level_Playing_State = false;

        //This stops the game_play sound
        GP_sound.SetActive(false);

        pause_dailoug.SetActive(true);
    }

    public void resume_game_play()
    {
        GameObject.Find("Button").GetComponent<AudioSource>().Play();

        Constants.Level_Paused_State = false;
        Constants.Level_Playing_State = true;

        //This restarts the game_play sound
        GP_sound.SetActive(true);

        hide_and_show_all_game_play_buttons(true);
        Time.timeScale = 1;

        // The pause dialog is closed through its DialogAnimation exit rather than by
        // SetActive(false).
        pause_dailoug.GetComponent<DialogAnimation>().exitAnimation();
    }

    public void restart_game_play()
    {

        if (Constants.Level_Completed_State == true && !isLastLevelCompleted)
        {
            // A completion has already advanced currentLevel, unless it was the last level, so
            // stepping back replays the same level.
            Constants.currentLevel--;
        }

        // The flags are cleared before the reload as well, so nothing that runs before the new
        // scene's Awake sees the old outcome.
        Constants.Level_Playing_State = false;
        Constants.Level_Paused_State = false;
        Constants.Level_Failed_State = false;
        Constants.Level_Completed_State = false;


        GameObject.Find("Button").GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        // Reloading the same scene by name runs Awake again, so the level restarts from the
        // loading screen.
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Clears every mode flag along with the level flags, so the main menu starts with no mode
    /// selected.
    /// </summary>
    public void home()
    {
        Constants.Level_Paused_State = false;
        Constants.Level_Failed_State = false;
        Constants.Level_Completed_State = false;
        Constants.Level_Playing_State = false;
        Constants.Police_Mode = false;
        Constants.Prison_Mode = false;
        Constants.Free_Play_Mode = false;
        Constants.Free_Police_Mode = false;
        Constants.Free_Prison_Mode = false;

        GameObject.Find("Button").GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    public void level_fail_dailoug()
    {
        if (!level_complete_or_fail_event)
        {

            level_complete_or_fail_event = true;
            if (Constants.Free_Play_Mode)
            {
                // Free play pays per kill plus a fifth of the bonus even on failure: with 4 kills
                // and LevelBonus 100 that is 4*100 + 100/5 = 420.
                Constants.CashInHand += (Constants.enemyDiedCouter * Constants.LevelBonus) + Constants.LevelBonus / 5;
                PlayerPrefs.SetInt("CashInHand", Constants.CashInHand);
                // Free_Police_Mode selects the police best score; any other free play is stored
                // under the prison key, and a score is written only when it beats the stored one.
                if (Constants.Free_Police_Mode)
                {
                    if (Constants.enemyDiedCouter > PlayerPrefs.GetInt("BestScoreInFreeMode", 0))
                    {
                        PlayerPrefs.SetInt("BestScoreInFreeMode", Constants.enemyDiedCouter);
                    }
                }
                else
                {
                    if (Constants.enemyDiedCouter > PlayerPrefs.GetInt("BestScoreInFreePrisonMode", 0))
                    {
                        PlayerPrefs.SetInt("BestScoreInFreePrisonMode", Constants.enemyDiedCouter);
                    }
                }
            }

            //This stops the game_play sound
            GP_sound.SetActive(false);

            //This plays the level_fail sound
            GameObject.Find("Level_fail").GetComponent<AudioSource>().Play();

            //Hide And Show GamePlay Button
            hide_and_show_all_game_play_buttons(false);

            Handheld.Vibrate();

            level_fail.SetActive(true);

            // timeScale is set to 1, not 0, so the scene keeps running behind the fail dialog.
            Time.timeScale = 1;

            showAds();

        }
    }
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {

            level_complete_or_fail_event = true;
            if (Constants.Free_Play_Mode)
            {
                // Same free-play payout as on failure. The cash for both branches is saved once,
                // after the if.
                Constants.CashInHand += (Constants.enemyDiedCouter * Constants.LevelBonus) + (Constants.LevelBonus / 5);
                string bestScoreKey = Constants.Free_Police_Mode ? "BestScoreInFreeMode" : "BestScoreInFreePrisonMode";
                if (Constants.enemyDiedCouter > PlayerPrefs.GetInt(bestScoreKey, 0))
                {
                    PlayerPrefs.SetInt(bestScoreKey, Constants.enemyDiedCouter);
                }
            }
            else
            {
                // Story mode pays the full bonus instead of a fifth: 4 kills with bonus 100 give
                // 4*100 + 100 = 500.
                Constants.CashInHand += (Constants.enemyDiedCouter * Constants.LevelBonus) + (Constants.LevelBonus);
                Constants.currentLevel++;
                // Clamps currentLevel to the last index: with TotalLevelInEachEpisode 10, winning
                // index 9 gives 10, which is clamped back to 9 and marks the last level as
                // completed.
                if (Constants.currentLevel > Constants.TotalLevelInEachEpisode - 1)
                {
                    Constants.currentLevel = Constants.TotalLevelInEachEpisode - 1;
                    isLastLevelCompleted = true;
                }

                // The unlock record only grows: it is written when currentLevel exceeds the stored
                // value, and GetInt returns 0 for a missing key.
                if (Constants.Police_Mode && Constants.currentLevel > PlayerPrefs.GetInt("unlockLevelPolice"))
                {
                    PlayerPrefs.SetInt("unlockLevelPolice", Constants.currentLevel);
                }
                else if (Constants.Prison_Mode && Constants.currentLevel > PlayerPrefs.GetInt("unlockLevelPrison"))
                {
                    PlayerPrefs.SetInt("unlockLevelPrison", Constants.currentLevel);
                }
            }
            PlayerPrefs.SetInt("CashInHand", Constants.CashInHand);

            //This stops the game_play sound
            GP_sound.SetActive(false);

            Handheld.Vibrate();

            //This plays the level_complete sound
            GameObject.Find("Level_complete").GetComponent<AudioSource>().Play();

            //Hide And Show GamePlay Button
            hide_and_show_all_game_play_buttons(false);

            level_complete.SetActive(true);

            Time.timeScale = 1;

            //check if it is ok to show rate us scene: show after completing level 3.
            int alreadyRated = PlayerPrefs.GetInt("AlreadyRated");

            // currentLevel has already been advanced, so 3 here means the level just won was index
            // 2, or a last level clamped to 3.
            if (alreadyRated == 0 && Constants.currentLevel == 3)
            {
                PlayerPrefs.SetInt("AlreadyRated", 1);
                ShowRateDialog();
            }


            //Getting Exprience
            if (!Constants.Free_Play_Mode)
            {
                Constants.Exprience += Constants.enemyDiedCouter;

                // At most one level-up per completion: with threshold 50, experience 45 and 10
                // kills, the total of 55 leaves 5 and raises the level, and any surplus past the
                // next threshold waits for a later completion.
                if (Constants.Exprience >= Constants.ExprienceBase[Constants.ExprienceLevel])
                {
                    Constants.Exprience -= Constants.ExprienceBase[Constants.ExprienceLevel];
                    ShowLevelUpDialog();
                    Constants.ExprienceLevel++;
                    // Clamped to the last threshold index, so later completions still index inside
                    // ExprienceBase.
                    if (Constants.ExprienceLevel >= Constants.ExprienceBase.Length)
                    {
                        Constants.ExprienceLevel = Constants.ExprienceBase.Length - 1;
                    }
                    PlayerPrefs.SetInt("ExperienceLevel", Constants.ExprienceLevel);
                }
                // The remaining experience is saved whether or not a level-up happened.
                PlayerPrefs.SetInt("CurrentExperience", Constants.Exprience);
            }

            showAds();
        }
    }

    public void next_button_pressed()
    {
        GameObject.Find("Button").GetComponent<AudioSource>().Play();

        bool IsEnoughCashOrCoins = false;

        // Scans the weapons after the current one for one that is not yet owned and is affordable;
        // indices up to 5 are paid in cash, higher ones in coins. For example, with currentWeapon
        // 4, an unowned weapon 5 priced 300 and 350 cash, the player goes to MainMenu, otherwise
        // to LevelSelection.
        for (int i = Constants.currentWeapon + 1; i < Constants.playerWeaponPrices.Length; i++)
        {
            if (i <= 5 && Constants.playerWeaponStatus[i] == false && Constants.CashInHand >= Constants.playerWeaponPrices[i])
            {
                IsEnoughCashOrCoins = true;
                break;
            }
            else if (i > 5 && Constants.playerWeaponStatus[i] == false && Constants.CoinsInHand >= Constants.playerWeaponPrices[i])
            {
                IsEnoughCashOrCoins = true;
                break;
            }
        }


        if (IsEnoughCashOrCoins)
        {
            Application.LoadLevel("MainMenu");
        }
        else
        {
            Application.LoadLevel("LevelSelection");
        }
    }

    /// <summary>
    /// Both end dialogs call this; it sets the same PlayerPrefs key that Start sets before
    /// requesting the interstitial.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliGSSUtills.showAd(2);
        }
    }

    void ShowLevelUpDialog()
    {
        level_up.SetActive(true);
    }
    public void HideLevelUpDialog()
    {

        level_up.SetActive(false);
    }

    void ShowRateDialog()
    {
        RateDialog.SetActive(true);
    }

    void HideRateDialog()
    {
        RateDialog.SetActive(false);

    }
    public void NotNowButtonClicked()
    {
        HideRateDialog();
    }

    public void rateUSButton()
    {
        // Opens the store rating URL supplied by ConsoliAds, then closes the dialog either way.
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        HideRateDialog();
    }

    /// <summary>
    /// Refused while a zoom round trip runs. Leaving the zoomed pose hides ZoomCamBTN at once, and
    /// the pressed button stays non-interactable until changeCamPosition finishes.
    /// </summary>
    public void SwitchMainCamera(GameObject pGO)
    {
        if (startChangeCam)
        {
            return;
        }
        if (mZoomCamera)
        {
            ZoomCamBTN.SetActive(false);
        }
        pGO.GetComponent<Button>().interactable = false;
        camVal = 90;
        counter = 0;
        changeCam(pGO);
    }

    void changeCam(GameObject pGO)
    {
        StartCoroutine(changeCamPosition(pGO));
    }

    IEnumerator changeCamPosition(GameObject pGO)
    {
        // Leaving the zoomed pose: each step raises the camera 0.1 and sets the parent pitch to
        // camVal. Over 21 steps (counter 0 to 20) the pitch goes 90, 87.5, and so on down to 40,
        // and the camera rises 2.1.
        if (mZoomCamera)
        {
            MyMainCamera.transform.localPosition = new Vector3(0, MyMainCamera.transform.localPosition.y + 0.1f, -8);
            MyMainCamera.transform.parent.eulerAngles = new Vector3(camVal, 0, 0);
            camVal -= 2.5f;
            if (counter < 20)
            {
                counter += 1;
                yield return new WaitForSeconds(0.01f);
                // Each step starts a fresh coroutine instead of looping, so the shared counter
                // alone ends the chain.
                changeCam(pGO);
            }
            else
            {
                mZoomCamera = !mZoomCamera;
                pGO.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            // Entering the zoomed pose: each of the 21 steps lowers the camera 0.1 and adds 2.5
            // degrees to the current pitch, 2.1 down and 52.5 degrees in all, then shows
            // ZoomCamBTN again.
            MyMainCamera.transform.localPosition = new Vector3(0, MyMainCamera.transform.localPosition.y - 0.1f, -8);
            MyMainCamera.transform.parent.eulerAngles = new Vector3(MyMainCamera.transform.parent.eulerAngles.x + 2.5f, 0, 0);
            if (counter < 20)
            {
                counter += 1;
                yield return new WaitForSeconds(0.01f);
                changeCam(pGO);
            }
            else
            {
                mZoomCamera = !mZoomCamera;
                pGO.GetComponent<Button>().interactable = true;
                ZoomCamBTN.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Raises the camera parent 0.8 per step for 11 steps (8.8 in all), holds for 1.5 s, then
    /// lowers it the same 8.8 back; startChangeCam is flipped at the start and again at the end.
    /// </summary>
    public void ZoomOutCamera(GameObject pGO)
    {
        startChangeCam = !startChangeCam;
        pGO.GetComponent<Button>().interactable = false;
        counter = 0;
        ZoomOutCam(pGO);
    }

    void ZoomOutCam(GameObject pGO)
    {
        StartCoroutine(changeCamZoom(pGO));
    }

    IEnumerator changeCamZoom(GameObject pGO)
    {
        MyMainCamera.transform.parent.localPosition = new Vector3(0, MyMainCamera.transform.parent.localPosition.y + 0.8f, 0);
        if (counter < 10)
        {
            counter++;
            yield return new WaitForSeconds(0.01f);
            ZoomOutCam(pGO);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
            counter = 0;
            // counter is reset so the zoom-in also makes 11 steps and lands where the zoom-out
            // began.
            ZoomInCamera(pGO);
        }
    }

    void ZoomInCamera(GameObject pGO)
    {
        StartCoroutine(ZoomInCam(pGO));
    }

    IEnumerator ZoomInCam(GameObject pGO)
    {
        MyMainCamera.transform.parent.localPosition = new Vector3(0, MyMainCamera.transform.parent.localPosition.y - 0.8f, 0);
        if (counter < 10)
        {
            counter++;
            yield return new WaitForSeconds(0.01f);
            ZoomInCamera(pGO);
        }
        else
        {
            // Flipping startChangeCam back lets SwitchMainCamera run again, and the button becomes
            // usable once more.
            startChangeCam = !startChangeCam;
            pGO.GetComponent<Button>().interactable = true;
        }
    }

    public void showMedicalBoxCam()
    {
        StartCoroutine(MedicalBoxActivated());
    }

    /// <summary>
    /// Shows the medical-box camera for 5 s of scaled time, then hides it; calling again while it
    /// is shown starts a second timer.
    /// </summary>
    IEnumerator MedicalBoxActivated()
    {
        medicalBoxCam.SetActive(true);
        yield return new WaitForSeconds(5f);
        medicalBoxCam.SetActive(false);
    }

}
