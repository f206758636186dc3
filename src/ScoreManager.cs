/*
 * Holds the running score, combo multiplier and coin count, and drives the ball and court shop.
 * Start copies the shop's child objects into index-ordered lists whose positions match the
 * PlayerPrefs keys "Ball"+i and "IsCourtLocked"+i. It then redraws each entry's locked or unlocked
 * look, shows the saved court background and puts the saved ball texture on the game ball.
 * UpdateScores, called per basket, grows the score and multiplier, stores per-mode best scores and
 * switches the ball's fire effects at a multiplier of 5. The shop methods spend 200 coins per
 * ball, unlock courts by number of balls owned and bind the select button to either buying or
 * playing the centered ball.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
		#region Singleton

		public static ScoreManager _instance;

		#endregion

		public int score;
		/// <summary>
		/// Combo counter: each basket adds it plus one to the score and then raises it by one;
		/// PlayerBallProperties sets it to 0 on a slow ring shot.
		/// </summary>
		public int multiplier;	
		/// <summary>
		/// A copy of the stored TotalCoins; Start, UpdateCoins and FreeGift reload it from
		/// PlayerPrefs, while UnlockANewBall subtracts from it and saves it back.
		/// </summary>
		public int coins;

		public List<GameObject> allBallsAvailable = new List<GameObject> ();
		public List<GameObject> allCourtsAvailable = new List<GameObject> ();
		public Sprite unlockBallBtnImage;
		public Sprite playWithSelectedBallBtn;

		public GameObject contentAllBallsParent;
		public GameObject contentAllCourtsParent;

		/// <summary>
		/// Set by CheckIfBallAtCenterIsUnlocked and read later by PlayWithSelectedBall, so the
		/// center check must run before the play button is used.
		/// </summary>
		int selectedBallIndex;

		public bool didBreakTheHighScoreThisTime;

		#region Awake and Initialization

		void Awake ()
		{
				_instance = this;		
		}

		// Use this for initialization
		void Start ()
		{
				coins = PlayerPrefs.GetInt ("TotalCoins");
				UpdateCoins ();
		
				// Children are added in hierarchy order, so a list index is the number used in the
				// saved keys. Start appends without clearing, so it expects the lists to begin
				// empty.
				for (int i = 0; i < contentAllBallsParent.transform.childCount; i++) {
						allBallsAvailable.Add (contentAllBallsParent.transform.GetChild (i).gameObject);
				}

				for (int i = 0; i < contentAllCourtsParent.transform.childCount; i++) {
						allCourtsAvailable.Add (contentAllCourtsParent.transform.GetChild (i).gameObject);
				}

				for (int i = 0; i < allBallsAvailable.Count; i++) {
						// A ball counts as owned only if its stored string is exactly "UnLocked".
						// Owned balls are fully opaque with their first child hidden; others get
						// alpha 70/255 with that child shown.
						if (PlayerPrefs.GetString ("Ball" + i) == "UnLocked") {
								allBallsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
								allBallsAvailable [i].transform.GetChild (0).gameObject.SetActive (false);
								// Adds to whatever count the purchase menu already holds, once per
								// owned ball, and shows it out of 20.
								UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls++;
								UIManager._instance.purchaseBallsMenu.noOfUnLockedBallsText.text = 
											UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls.ToString () + "/20";
						} else {
								allBallsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 70f / 255f);
								allBallsAvailable [i].transform.GetChild (0).gameObject.SetActive (true);
						}
				}

				for (int i = 0; i < allCourtsAvailable.Count; i++) {
						// Unlocked courts hide their first two children but stay at alpha 70/255;
						// only the court saved as SelectedCourt is drawn fully opaque. Court index
						// 2 also turns on the moving-cars background.
						if (PlayerPrefs.GetString ("IsCourtLocked" + i) == "UnLocked") {
								allCourtsAvailable [i].transform.GetChild (0).gameObject.SetActive (false);
								allCourtsAvailable [i].transform.GetChild (1).gameObject.SetActive (false);
								allCourtsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 70f / 255f);

								if (PlayerPrefs.GetInt ("SelectedCourt") == i) {
										if (i == 2) {
												GameController._instance.movingCarsBGParent.SetActive (true);
										} else {
												GameController._instance.movingCarsBGParent.SetActive (false);
										}
										allCourtsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
								}
						} else {
								allCourtsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 70f / 255f);
								allCourtsAvailable [i].transform.GetChild (0).gameObject.SetActive (true);
								allCourtsAvailable [i].transform.GetChild (1).gameObject.SetActive (true);	
						}

						// Every background is turned off here and only the selected one is turned
						// back on below. This assumes allBGAvailable has an entry for each court
						// index and for the stored SelectedCourt.
						UIManager._instance.purchaseCourtsMenu.allBGAvailable [i].SetActive (false);
				}

				UIManager._instance.purchaseCourtsMenu.allBGAvailable [PlayerPrefs.GetInt ("SelectedCourt")].SetActive (true);
		
				// The selected ball's shop sprite texture becomes the material texture of the game
				// ball's first child, so shop order and ball appearance stay linked by index.
				GameController._instance.basketBall.transform.GetChild (0).GetComponent<MeshRenderer> ().material.mainTexture 
						= allBallsAvailable [PlayerPrefs.GetInt ("SelectedBall")].GetComponent<Image> ().sprite.texture;
		}

		#endregion

		#region Custom Methods

		public void UpdateScores ()
		{
				// Gain is 1 plus the old multiplier, which equals the new multiplier. Score 10
				// with multiplier 2 becomes 13 with multiplier 3; after a reset to 0 the basket
				// adds 1.
				score += 1;
				score = score + multiplier;
				multiplier += 1;

				// Each mode keeps its own best score; any mode other than TimeTrial uses the
				// ClassicEndless key. The flag is only ever set true here.
				if (UIManager._instance.currentGameplayType == "TimeTrial") {
						if (PlayerPrefs.GetInt ("BestScoreTimeTrial") < score) {
								PlayerPrefs.SetInt ("BestScoreTimeTrial", score);
								Debug.Log ("Did break the high score of time trial");
								GameController._instance.InstantiateParticleOnHighScoreBreak ();
								didBreakTheHighScoreThisTime = true;
						}
				} else {
						if (PlayerPrefs.GetInt ("BestScoreClassicEndless") < score) {				
								PlayerPrefs.SetInt ("BestScoreClassicEndless", score);
								Debug.Log ("Did break the high score of classic arcade");
								GameController._instance.InstantiateParticleOnHighScoreBreak ();
								didBreakTheHighScoreThisTime = true;
						}		
				}

				// From multiplier 5 up, the burning effects stay on for every basket. Vibration
				// needs the stored setting to be exactly "true". The burning particle goes on the
				// right basket when the ball is going left, otherwise on the left.
				if (multiplier >= 5) {
						if (PlayerPrefs.GetString ("IsVibrationOn") == "true") {
								Handheld.Vibrate ();
						}

						PlayerBallProperties._instance.particleEffectBefore5XMultiplierWithBall.SetActive (false);
						PlayerBallProperties._instance.particleEffectAfter5XMultiplierWithBall.SetActive (true);
						PlayerBallProperties._instance.fireOverlay.SetActive (true);

						if (GameController._instance.isBallGoingLeft) {
								GameController._instance.basketRight.GetComponent<BasketProperties> ().TurnOnBurningParticle ();
						} else {
								GameController._instance.basketLeft.GetComponent<BasketProperties> ().TurnOnBurningParticle ();
						}
				} else {
						PlayerBallProperties._instance.particleEffectBefore5XMultiplierWithBall.SetActive (true);
						PlayerBallProperties._instance.particleEffectAfter5XMultiplierWithBall.SetActive (false);
						PlayerBallProperties._instance.fireOverlay.SetActive (false);
				}

				UIManager._instance.UpdatingCurrentScoreOnUI ();
		}

		public void UpdateCoins ()
		{
				// PlayerPrefs is the source of truth; this reloads the field and writes the same
				// total to the gameplay, both shop and game-over labels.
				coins = PlayerPrefs.GetInt ("TotalCoins");
				UIManager._instance.commonGameplayMenu.coinsText.text = "X " + PlayerPrefs.GetInt ("TotalCoins").ToString ();
				UIManager._instance.purchaseBallsMenu.availableCoinsText.text = "金币 : " + PlayerPrefs.GetInt ("TotalCoins").ToString ();		
				UIManager._instance.purchaseCourtsMenu.availableCoinsText.text = "金币 : " + PlayerPrefs.GetInt ("TotalCoins").ToString ();		

				GameOverHelperScript._instance.UpdateCoinsOnGameOverUIForBallPurchase (PlayerPrefs.GetInt ("TotalCoins"));
		}

		public void CheckIfBallAtCenterIsUnlocked (int indexOfBallAtCenter)
		{
				selectedBallIndex = indexOfBallAtCenter;
				// Old listeners are removed first so the button runs just one action, either play
				// or buy. The lambda keeps the index it was given.
				UIManager._instance.purchaseBallsMenu.selectBallBtn.onClick.RemoveAllListeners ();
				if (PlayerPrefs.GetString ("Ball" + indexOfBallAtCenter) == "UnLocked") {
						UIManager._instance.purchaseBallsMenu.selectBallBtn.GetComponent<Image> ().sprite = playWithSelectedBallBtn;			
						UIManager._instance.purchaseBallsMenu.selectBallBtn.onClick.AddListener (() => {							
								PlayWithSelectedBall ();
						});
				} else {
						UIManager._instance.purchaseBallsMenu.selectBallBtn.GetComponent<Image> ().sprite = unlockBallBtnImage;			
						UIManager._instance.purchaseBallsMenu.selectBallBtn.onClick.AddListener (() => {
								UnlockANewBall (indexOfBallAtCenter);
						});
				}
		}

		public void UnlockANewBall (int index)
		{
				Debug.Log ("Unlock Ball click");
				Debug.Log (PlayerPrefs.GetInt ("TotalCoins"));
				// The check uses the stored total but subtracts from the coins field, which
				// UpdateCoins and Start keep equal to it. 350 coins leaves 150; under 200 nothing
				// happens.
				if (PlayerPrefs.GetInt ("TotalCoins") >= 200) {
						coins -= 200;
						PlayerPrefs.SetInt ("TotalCoins", coins);
						PlayerPrefs.SetString ("Ball" + index, "UnLocked");
						UpdateCoins ();
						allBallsAvailable [index].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
						allBallsAvailable [index].transform.GetChild (0).gameObject.SetActive (false);
						UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls++;
						UIManager._instance.purchaseBallsMenu.noOfUnLockedBallsText.text = 
						UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls.ToString () + "/20";
						// After buying, the button is rebound to play with this ball, and court
						// unlocks are rechecked with the new owned count.
						UIManager._instance.purchaseBallsMenu.selectBallBtn.onClick.RemoveAllListeners ();
						UIManager._instance.purchaseBallsMenu.selectBallBtn.GetComponent<Image> ().sprite = playWithSelectedBallBtn;			
						UIManager._instance.purchaseBallsMenu.selectBallBtn.onClick.AddListener (() => {
								PlayWithSelectedBall ();
						});
						UnLockAllAvailableCourts ();
				}
		}

		public void UnLockAllAvailableCourts ()
		{
				// Owning 5, 10 and 15 balls unlocks courts 1 to 3; exactly 20 unlocks court 4.
				// Court 0 is never set here.
				if (UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls >= 5) {
						PlayerPrefs.SetString ("IsCourtLocked1", "UnLocked");
				}		

				if (UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls >= 10) {
						PlayerPrefs.SetString ("IsCourtLocked2", "UnLocked");	
				}

				if (UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls >= 15) {
						PlayerPrefs.SetString ("IsCourtLocked3", "UnLocked");	
				}

				if (UIManager._instance.purchaseBallsMenu.numberOfUnlockedBalls == 20) {
						PlayerPrefs.SetString ("IsCourtLocked4", "UnLocked");	
				}
		
				// Same redraw as in Start, so a newly unlocked court appears at once in the shop.
				for (int i = 0; i < allCourtsAvailable.Count; i++) {
						if (PlayerPrefs.GetString ("IsCourtLocked" + i) == "UnLocked") {
								allCourtsAvailable [i].transform.GetChild (0).gameObject.SetActive (false);
								allCourtsAvailable [i].transform.GetChild (1).gameObject.SetActive (false);
								allCourtsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 70f / 255f);

								if (PlayerPrefs.GetInt ("SelectedCourt") == i) {

										if (i == 2) {
												GameController._instance.movingCarsBGParent.SetActive (true);
										} else {
												GameController._instance.movingCarsBGParent.SetActive (false);
										}	

										allCourtsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
										Debug.Log ("Selected Court : " + i);
								}
						} else {
								allCourtsAvailable [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 70f / 255f);
								allCourtsAvailable [i].transform.GetChild (0).gameObject.SetActive (true);
								allCourtsAvailable [i].transform.GetChild (1).gameObject.SetActive (true);							
						}

						UIManager._instance.purchaseCourtsMenu.allBGAvailable [i].SetActive (false);					
				}		

				UIManager._instance.purchaseCourtsMenu.allBGAvailable [PlayerPrefs.GetInt ("SelectedCourt")].SetActive (true);
		}

		public void FreeGift ()
		{
				Debug.Log ("Free Gift click");
				// Grants twice the stored basket milestone, then raises the milestone by 500. With
				// a milestone of 500 the player gets 1000 coins and the next milestone is 1000.
				PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + 
					PlayerPrefs.GetInt ("NextMilestoneForBaskets") * 2);
				coins = PlayerPrefs.GetInt ("TotalCoins");
				GameOverHelperScript._instance.UpdateCoinsOnGameOverUIForBallPurchase (coins);
				PlayerPrefs.SetInt ("NextMilestoneForBaskets", PlayerPrefs.GetInt ("NextMilestoneForBaskets") + 500);			
				GameOverHelperScript._instance.UpdateFreeGiftPanel ();
		}

		public void PlayWithSelectedBall ()
		{
				Debug.Log ("PlayWithSelectedBall Called!!!! " + selectedBallIndex);
				// Saves the choice, applies the ball texture, then closes the shop through the
				// toggle that matches whether the game-over screen is open.
				PlayerPrefs.SetInt ("SelectedBall", selectedBallIndex);
				GameController._instance.basketBall.transform.GetChild (0).GetComponent<MeshRenderer> ().material.mainTexture 
								= allBallsAvailable [selectedBallIndex].GetComponent<Image> ().sprite.texture;
				if (!UIManager._instance.gameOverMenu.isGameOverScreenOpen) {
						UIManager._instance.TogglePurchaseBallsMenuPanel ();
				} else {
						UIManager._instance.TogglePurchaseBallMenuFromGameOver ();
				}
		}

		#endregion
}
