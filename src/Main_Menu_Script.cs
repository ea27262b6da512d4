/*
 * Drives the main menu scene. On Awake it hides the menu buttons, plays a short loading animation
 * in a coroutine, then shows the buttons again and may open the weapon shop. Balances, experience
 * and weapon ownership are read from PlayerPrefs into static Constants fields, which the shop and
 * purchase methods change and write back. Each weapon entry's children named Currency, Lock,
 * Equip, Equipped and Price are switched on or off to show the locked, owned or equipped state.
 * Purchases go through GSSInAppPurchases, and the chosen package index waits in
 * Constants.CurrentInAppPackage until PurchaseSuccessful or PurchaseCanceled is called back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class Main_Menu_Script : MonoBehaviour, IGSSInAppPurchases
{
	public GameObject RemoveAdsButton;
	public GameObject MainMenuItems;
	public GameObject loadingScreenObject, commonBarScreen, shopScreen, inAppStoreScreen, RateDialog;
	public GameObject PlayButton, RateButton, MoreButton, logo, app_invite, shopButton;

	/// <summary>
	/// Number of loading passes. Random.Range with int arguments excludes the upper bound, so
	/// Range(1, 2) always gives 1 and the animation runs once.
	/// </summary>
	public int random_loading_number;
	/// <summary>
	/// Cached child count of the loading screen; each child is one frame of the loading animation.
	/// </summary>
	public int length_loading_game_object;

	public GSSInAppPurchases gssInApp;

	/// <summary>
	/// Entry i stands for weapon number i + 1, so slot 0 of Constants.playerWeaponStatus and
	/// playerWeaponPrices is never shown.
	/// </summary>
	public GameObject[] weaponsList;
	public GameObject cashInHandTxt, coinInHandTxt, levelProgressTxt, levelProgressBar ;

	
	void Awake ()
	{
		Time.timeScale = 1f;
		// The menu items are visible only when Constants.isVisitGame is set.
		if (!Constants.isVisitGame) {
			MainMenuItems.SetActive (false);
		} else {
			MainMenuItems.SetActive (true);
		}
		Time.timeScale = 1f;

		random_loading_number = UnityEngine.Random.Range (1, 2);
		length_loading_game_object = loadingScreenObject.transform.childCount;

		// Buttons stay hidden until loadScreenDisplay finishes and calls ShowAll.
		HideAll ();
		StartCoroutine (loadScreenDisplay ());
	}
	
	void OnEnable ()
	{	
		// Subscribed only while enabled, so a disabled menu gets no sign-in callbacks.
		GooglePlayCenterWrapper.onSignInSucceededEvent += signinSuccess;
	}

	void OnDisable ()
	{
		GooglePlayCenterWrapper.onSignInSucceededEvent -= signinSuccess;
	}

	IEnumerator loadScreenDisplay()
	{
		loadingScreenObject.SetActive (true);
		// Each pass turns the loading children on one by one, 0.01 s apart, then turns them all
		// off together.
		for (int j = 0; j<random_loading_number; j++) {
			for (int i = 0; i < length_loading_game_object; i++) {
				loadingScreenObject.transform.GetChild (i).gameObject.SetActive (true);		
				yield return new WaitForSeconds (0.01f);
			}
			for (int i = 0; i < length_loading_game_object; i++) {
				loadingScreenObject.transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		loadingScreenObject.SetActive (false);
		// When the loading screen has children, the loop yields at least once. Start has then
		// already loaded weapon ownership before the shop may open below.
		ShowAll ();

		if (Constants.Police_Mode || Constants.Prison_Mode) {
			showWeaponsShop ();
		}
	}
	
	void Start ()
	{					
		// MAds set to 1 suppresses the menu ads and the banner; PurchaseSuccessful sets it.
		if (PlayerPrefs.GetInt ("MAds", 0) != 1) {
			showMainMenuAds ();
			ConsoliGSSUtills.showBanner ();
		}
						
			
		ShowExprienceProgress ();
		showCashInHand ();
		showCoinInHand ();
			
		if (PlayerPrefs.GetInt ("MAds", 0) == 1) {
			RemoveAdsButton.SetActive (false);
		}
		
		GameObject.Find ("MM").GetComponent<AudioSource> ().mute = false;
				
		// The rate dialog appears when the session counter is a multiple of 3 (0, 3, 6, ...),
		// unless the player already pressed Feedback. The counter is raised afterwards, so the
		// next two visits skip the dialog.
		if (Constants.FeedBackDialogCounter % 3 == 0 && PlayerPrefs.GetInt ("ShowFeedBackDialog", 0) != 1) {
			commonBarScreen.SetActive (false);
			ShowRateDialog ();
			commonBarScreen.SetActive (false);			
		}
		Constants.FeedBackDialogCounter++;
		// Runs after the UI setup. showWeaponsShop reads the flags loaded here.
		loadCurrentWeaponAndStatus ();
	}

	/// <summary>
	/// Shows a menu ad only when the ChartBoastPart flag is 1, then clears that flag, so one ad is
	/// shown each time something else sets it. MM_Ad_Call flips between 0 and 1 on each call, and
	/// both branches call showAd(1).
	/// </summary>
	void showMainMenuAds() {
		if (PlayerPrefs.GetInt("ChartBoastPart") == 1) {
			if (PlayerPrefs.GetInt("MM_Ad_Call") == 0) {

				ConsoliGSSUtills.showAd (1);
				Debug.Log ("MM AD HZ");
				PlayerPrefs.SetInt ("MM_Ad_Call", 1);
				

			} else {

				ConsoliGSSUtills.showAd (1);
				Debug.Log ("MM AD Unity");

				PlayerPrefs.SetInt ("MM_Ad_Call", 0);	
								
			}

			PlayerPrefs.SetInt ("ChartBoastPart", 0);
		}
	}

	void Update()
	{
		// Escape, which is the Android back key, shows the exit interstitial unless ads were
		// removed.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (PlayerPrefs.GetInt ("MAds", 0) != 1) {
				Debug.Log ("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
				ConsoliGSSUtills.showExitAd ();
			}
		}
	}

	public void FeedBackButtonClicked ()
	{
		// Stored first, so the check in Start never shows the rate dialog again.
		PlayerPrefs.SetInt ("ShowFeedBackDialog", 1);
		AndroidJavaObject androidObj ; 
		
		AndroidJavaClass androidClass = new AndroidJavaClass ("com.oas.emailcompose.EmailActivity");
		// Gets the static instance of the Java email activity class through the Android bridge.
		androidObj = androidClass.CallStatic<AndroidJavaObject> ("instance");
		
		HideRateDialog ();
	}
	
	public void NotNowButtonClicked ()
	{
		HideRateDialog ();
	}

	void ShowRateDialog ()
	{
		HideAll ();
		commonBarScreen.SetActive (false);
		RateDialog.SetActive (true);
	}
	void HideRateDialog ()
	{
		ShowAll ();
		RateDialog.SetActive (false);
	}
			

	
	/// <summary>
	/// RemoveAdsButton is always hidden here. ShowAll shows it again only when MAds is not 1.
	/// </summary>
	void HideAll ()
	{
			
		PlayButton.SetActive (false);
		RateButton.SetActive (false);
		MoreButton.SetActive (false);
		commonBarScreen.SetActive (false);

		RemoveAdsButton.SetActive (false);
		shopButton.SetActive (false);
			
			
	}
	void ShowAll ()
	{
		PlayButton.SetActive (true);
		RateButton.SetActive (true);
		MoreButton.SetActive (true);
		commonBarScreen.SetActive (true);

		shopButton.SetActive (true);
		
		if (PlayerPrefs.GetInt ("MAds", 0) != 1) {
			RemoveAdsButton.SetActive (true);
		} else {
			RemoveAdsButton.SetActive (false);
		}
			
						
	}
	void showCashInHand ()
	{
		// Falls back to Constants.DefaultCashInHand when nothing is saved.
		Constants.CashInHand = PlayerPrefs.GetInt ("CashInHand", Constants.DefaultCashInHand);
		cashInHandTxt.GetComponent<Text> ().text = "" + Constants.CashInHand;
	}
	
	void showCoinInHand ()
	{
		// Unlike cash, the fallback is the current in-memory coin value.
		Constants.CoinsInHand = PlayerPrefs.GetInt ("CoinInHand", Constants.CoinsInHand);
		coinInHandTxt.GetComponent<Text> ().text = "" + Constants.CoinsInHand;
	}
	
	void ShowExprienceProgress ()
	{
		Constants.ExprienceLevel = PlayerPrefs.GetInt ("ExperienceLevel", Constants.ExprienceLevel);
		Constants.Exprience = PlayerPrefs.GetInt ("CurrentExperience", Constants.Exprience);
		// ExprienceBase holds the threshold for each level. For example, 40 experience at a
		// threshold of 100 shows "40/100" and a slider at 40 of 100.
		levelProgressTxt.GetComponent<Text> ().text = Constants.Exprience + "/" + Constants.ExprienceBase [Constants.ExprienceLevel];
		levelProgressBar.GetComponent<Slider> ().maxValue = Constants.ExprienceBase [Constants.ExprienceLevel];
		levelProgressBar.GetComponent<Slider> ().value = Constants.Exprience;		
	}

	//	Weapon Shop
	public void showWeaponsShop ()
	{
		// Works as a toggle: a second call closes the shop and shows the Play button again.
		if (shopScreen.activeSelf) {
			PlayButton.SetActive(true);

			hideWeaponsShop ();
		} else {
			PlayButton.SetActive(false);
			for (int i = 0; i < weaponsList.Length; i++) {
				// Three states: owned and current shows only Equipped; owned shows only Equip; not
				// owned shows Currency, Lock and the Price text.
				if (Constants.playerWeaponStatus [(i + 1)] && Constants.currentWeapon == (i + 1)) {
					for (int j = 0; j < weaponsList [i].transform.childCount; j++) {
						if (weaponsList [i].transform.GetChild (j).gameObject.name == "Currency") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Lock") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Equip") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Equipped") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (true);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Price") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						}
					}
				} else if (Constants.playerWeaponStatus [(i + 1)]) {
					for (int j = 0; j < weaponsList [i].transform.childCount; j++) {
						if (weaponsList [i].transform.GetChild (j).gameObject.name == "Currency") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Lock") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Equip") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (true);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Equipped") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Price") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						}
					}	
				} else {
					for (int j = 0; j < weaponsList [i].transform.childCount; j++) {
						if (weaponsList [i].transform.GetChild (j).gameObject.name == "Currency") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (true);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Lock") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (true);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Equip") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Equipped") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (false);				
						} else if (weaponsList [i].transform.GetChild (j).gameObject.name == "Price") {
							weaponsList [i].transform.GetChild (j).gameObject.SetActive (true);				
							weaponsList [i].transform.GetChild (j).gameObject.GetComponent<Text>().text = "" + Constants.playerWeaponPrices [(i + 1)];
						}
					}	
				}
			}
			
			shopScreen.SetActive (true);
		}
	}
	

	
	public void hideWeaponsShop ()
	{
		shopScreen.SetActive (false);
		ShowAll ();
		
	}
	
	/// <summary>
	/// The button passes its weapon object, whose name must be the weapon number as text, such as
	/// "3". A name with no match does nothing.
	/// </summary>
	public void weaponButton (GameObject pWeapon)
	{
		for (int i = 1; i < Constants.playerWeaponStatus.Length; i++) {
			if (pWeapon.name == "" + i) {
				
				if (!Constants.playerWeaponStatus [i]) {
					// Weapons 1 to 5 are bought with cash; higher numbers are bought with coins.
					if (i <= 5) {
						if (Constants.CashInHand >= Constants.playerWeaponPrices [i]) {
														
														
							// Ownership and the new balance are both saved at once, so they stay
							// in step after a restart.
							Constants.playerWeaponStatus [i] = true;
							Constants.CashInHand -= Constants.playerWeaponPrices [i];
							PlayerPrefs.SetInt ("CashInHand", Constants.CashInHand);
							PlayerPrefs.SetInt ("Weapon" + i, 1);
							showCashInHand ();			
							for (int j = 0; j < pWeapon.transform.childCount; j++) {
																
								if (pWeapon.transform.GetChild (j).gameObject.name == "Currency") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Lock") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Equip") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (true);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Equipped") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Price") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								}
							}
						} else {
														// Not enough cash opens the in-app store so the
														// player can buy more.
														HideAndShowInAppStoreScreen();													
						}
					} else {
						if (Constants.CoinsInHand >= Constants.playerWeaponPrices [i]) {
							
															
							Constants.playerWeaponStatus [i] = true;
							Constants.CoinsInHand -= Constants.playerWeaponPrices [i];
							PlayerPrefs.SetInt ("CoinInHand", Constants.CoinsInHand);
							PlayerPrefs.SetInt ("Weapon" + i, 1);
							showCoinInHand ();			
							for (int j = 0; j < pWeapon.transform.childCount; j++) {
								
								if (pWeapon.transform.GetChild (j).gameObject.name == "Currency") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Lock") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Equip") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (true);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Equipped") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								} else if (pWeapon.transform.GetChild (j).gameObject.name == "Price") {
									pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
								}
							}
						} else {
														HideAndShowInAppStoreScreen();													
						}
					}
				} else {
					// An owned weapon is equipped. Its own Currency, Lock, Equip and Price
					// children are turned off.
					for (int j = 0; j < pWeapon.transform.childCount; j++) {
						
						if (pWeapon.transform.GetChild (j).gameObject.name == "Currency") {
							pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
						} else if (pWeapon.transform.GetChild (j).gameObject.name == "Lock") {
							pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
						} else if (pWeapon.transform.GetChild (j).gameObject.name == "Equip") {
							pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
						} else if (pWeapon.transform.GetChild (j).gameObject.name == "Price") {
							pWeapon.transform.GetChild (j).gameObject.SetActive (false);				
						} else if (pWeapon.transform.GetChild (j).gameObject.name == "Equipped") {
							// GameObject.Find only returns active objects, so this finds the
							// weapon currently marked Equipped and puts its parent back into the
							// owned (Equip) state.
							if (GameObject.Find ("Equipped")) {
								Transform equippedWeapon = GameObject.Find ("Equipped").transform.parent;
								for (int k = 0; k < equippedWeapon.childCount; k++) {
									if (equippedWeapon.GetChild (k).gameObject.name == "Currency") {
										equippedWeapon.GetChild (k).gameObject.SetActive (false);				
									} else if (equippedWeapon.GetChild (k).gameObject.name == "Lock") {
										equippedWeapon.GetChild (k).gameObject.SetActive (false);				
									} else if (equippedWeapon.GetChild (k).gameObject.name == "Equip") {
										equippedWeapon.GetChild (k).gameObject.SetActive (true);				
									} else if (equippedWeapon.GetChild (k).gameObject.name == "Equipped") {
										equippedWeapon.GetChild (k).gameObject.SetActive (false);				
									} else if (equippedWeapon.GetChild (k).gameObject.name == "Price") {
										equippedWeapon.GetChild (k).gameObject.SetActive (false);				
									}
								}
							}
							pWeapon.transform.GetChild (j).gameObject.SetActive (true);				
							// The equipped weapon number is saved and read back by
							// loadCurrentWeaponAndStatus.
							Constants.currentWeapon = i;
							PlayerPrefs.SetInt ("CurrentWeapon", Constants.currentWeapon);								
						}
					}
				}
			}
		}
	}
	
	void loadCurrentWeaponAndStatus ()
	{
		Constants.currentWeapon = PlayerPrefs.GetInt ("CurrentWeapon", Constants.currentWeapon);
		for (int i = 1; i < Constants.playerWeaponStatus.Length; i++) {
			// A missing Weapon key counts as not owned. Slot 0 is skipped, as elsewhere.
			Constants.playerWeaponStatus [i] = (PlayerPrefs.GetInt ("Weapon" + i, 0) == 0) ? false : true;		
		}
	}

//in App Functions
	public void HideAndShowInAppStoreScreen ()
	{
		// Works as a toggle. On closing, Play stays hidden if the weapon shop is still open
		// beneath the store.
		if (inAppStoreScreen.activeSelf) {
			inAppStoreScreen.SetActive (false);
			ShowAll ();
			if (shopScreen.activeSelf) {
				PlayButton.SetActive (false);
			}
		} else {
			HideAll ();
			// commonBarScreen is turned back on after HideAll so the balances stay visible in the
			// store.
			commonBarScreen.SetActive (true);
			inAppStoreScreen.SetActive (true);
		}
			
	}

	public void BuyCoinsAndCash (int pPackage)
	{
		// The index is kept so PurchaseSuccessful can match the returned ID against
		// Constants.inAppPackages.
		Constants.CurrentInAppPackage = pPackage;
		handlerIAPItem(Constants.inAppPackages [Constants.CurrentInAppPackage]);
	}
	
	
	public void rateUSButton ()
	{
		PlayerPrefs.SetInt ("AlreadyRated", 1);
		Application.OpenURL (ConsoliAds.Instance.RateUsURL());
		HideRateDialog ();
	}

	public void moreAppsButton ()
	{
		Application.OpenURL (ConsoliAds.Instance.MoreFunURL());
	}
	

	public void PurchaseSuccessful(string Id){
		if (Constants.inAppPackages [Constants.CurrentInAppPackage] == Id) {
			// Packages 1 to 5 add coins, and 6 to 10 add cash. A package ID that does not match
			// the stored index adds nothing.
			if(Constants.CurrentInAppPackage > 0 && Constants.CurrentInAppPackage < 6){
				Constants.CoinsInHand += Constants.inAppPackagesRewards [Constants.CurrentInAppPackage];
				PlayerPrefs.SetInt ("CoinInHand", Constants.CoinsInHand);
				showCoinInHand ();	
			}else if(Constants.CurrentInAppPackage > 5 && Constants.CurrentInAppPackage < 11){
				Constants.CashInHand += Constants.inAppPackagesRewards [Constants.CurrentInAppPackage];
				PlayerPrefs.SetInt ("CashInHand", Constants.CashInHand);
				showCashInHand ();
			}
		}
		PlayerPrefs.Save();
		// Every successful callback turns ads off, whatever package was bought.
		PlayerPrefs.SetInt ("MAds", 1);
		RemoveAdsButton.SetActive (false);
	}

	public void RemoveAdsButtonPressed(int pPackage)
	{
		// Same path as BuyCoinsAndCash; the package index picks the remove-ads product.
		Constants.CurrentInAppPackage = pPackage;
		BuyCoinsAndCash(pPackage);
	}

	public void handlerIAPItem(string id){
		GSSInAppPurchases.PurchaseItem(id, this);
	}

	
	public void playButton ()
	{
		Application.LoadLevel ("LevelSelection");
	}

	public void inviteFreinds ()
	{
	}
		
	void OnApplicationQuit ()
	{
	}

	void onApplicationPause (bool isPaused)
	{
	}

	void onApplicationResume (bool isPaused)
	{
	}

	public void showLeaderboard ()
	{
		
		if (GooglePlayCenterWrapper.isSignedIn()) {
		} else {
			// Records that a leaderboard was asked for, so the request survives the sign-in round
			// trip; signinSuccess clears it.
			isShowLeaderboard = true;
			GooglePlayCenterWrapper.beginSignIn();
		}
	}



//In App call Back
	public void PurchaseCanceled(string Id){

		// SKU 0 and SKU 1 only produce log lines; nothing else changes on a cancel.
		if(gssInApp.SKUS[0].ID.Equals(Id)){
			Debug.Log("######################## Remove Ads InApp Canceled ###########################");
		}
		if(gssInApp.SKUS[1].ID.Equals(Id)){
			Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
		}
	}

	
	public void signinSuccess ()
	{
		if(isShowLeaderboard){
			isShowLeaderboard = false;
		}
	}

	/// <summary>
	/// True only while a leaderboard request is waiting for sign-in to finish.
	/// </summary>
	private bool isShowLeaderboard;
}
