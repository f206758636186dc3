/*
 * Tracks one basketball's shot from rim to net and turns a completed basket into score, stats and
 * effects. Collision and trigger callbacks set per-shot flags: board or ring touched, entered the
 * top score checker, fast shot. Leaving the bottom score checker while falling is the basket
 * event. It then reads those flags in a fixed order to reset or keep the combo, call
 * ScoreManager.UpdateScores, record stat counters in PlayerPrefs and drive the UI, camera and
 * sound singletons. Leaving the nearby-basket zone resets the flags for the next shot. Ring hits
 * also swing the ring's parent through two chained iTween value tweens.
 */
using UnityEngine;

public class PlayerBallProperties : MonoBehaviour
{
		#region Singleton

		/// <summary>
		/// Set in Awake; ScoreManager reads it to switch the ball's effect objects when the
		/// multiplier crosses 5.
		/// </summary>
		public static PlayerBallProperties _instance;

		#endregion

		public GameObject particleEffectBefore5XMultiplierWithBall;
		public GameObject particleEffectAfter5XMultiplierWithBall;
		public GameObject fireOverlay;
	
		/// <summary>
		/// Refreshed every frame in Update; the basket check at the bottom score checker only
		/// accepts a ball that is not rising.
		/// </summary>
		public bool isMovingUp;
		public bool didEnterCheckForNerabyBasketCollider;
		public bool didTouchedBoard;
		public bool didTouchedRing;
		public bool didEnterScoreCheckerCollider;
		public bool isOffTheBoardShot;
		public bool isClearShot;
		public bool isFastShot;
		public bool isBuzzerBeater;
		/// <summary>
		/// Shared by both ground callbacks so the game-over menu is scheduled at most once, even
		/// though OnCollisionStay fires every physics step while the ball rests on the ground.
		/// </summary>
		public bool didCalledGameOverOfUIManager;
	
		Vector3 previousLocation;
		Vector3 currentVelocity;
		/// <summary>
		/// Set on each ring hit; the ring tween callbacks rotate this object, so they must only run
		/// after a ring collision has assigned it.
		/// </summary>
		GameObject touchedRingParentGameobject;
	
	#region Awake and Initialization

		void Awake ()
		{
				_instance = this;
		}

		// Use this for initialization
		void Start ()
		{
				particleEffectBefore5XMultiplierWithBall.SetActive (true);
				particleEffectAfter5XMultiplierWithBall.SetActive (false);
		}

		// Update is called once per frame
		void Update ()
		{
				// Only a positive vertical speed counts as rising; a ball at rest (y velocity
				// exactly 0) is treated the same as a falling one.
				if (GetComponent<Rigidbody> ().velocity.y > 0) {
						isMovingUp = true;
				} else if (GetComponent<Rigidbody> ().velocity.y < 0) {
						isMovingUp = false;
				} else {
						isMovingUp = false;
				}
		}

	#endregion

	#region On Collision

		void OnCollisionEnter (Collision other)
		{
				if (other.gameObject.tag == "Ground") {
						SoundManager._instance.PlayBallDrippleClip ();

						// This path is limited to ClassicEndless; OnCollisionStay below opens the
						// menu in any mode once the ball stays on the ground.
						if (GameController._instance.isGameOver && UIManager._instance.currentGameplayType == "ClassicEndless" && !didCalledGameOverOfUIManager) {
								didCalledGameOverOfUIManager = true;
								UIManager._instance.Invoke ("OpenGameoverMenuAfterGameOver", 1.0f);				
						}
				}

				if (other.gameObject.tag == "Board") {
						SoundManager._instance.PlayBallDrippleClip ();
						didTouchedBoard = true;
				}

				if (other.gameObject.tag == "Ring") {
						SoundManager._instance.PlayBallHitOnRingClip ();
						didTouchedRing = true;
						touchedRingParentGameobject = other.transform.parent.gameObject;

						// Only a ball still moving up faster than 0.3 swings the ring. Its
						// vertical speed is capped at 10 and then tripled in the tween, so y
						// velocity 4 gives a 12 degree swing and anything above 10 gives 30
						// degrees.
						if (GetComponent<Rigidbody> ().velocity.y > 0.3f) {
								float angle = GetComponent<Rigidbody> ().velocity.y;
								if (angle > 10) {
										angle = 10f;
								}
								TweenRotationDownOfBasket (angle);			
						}

				}
		}

		void TweenRotationDownOfBasket (float maxAngle)
		{

				// Tweens from the ring parent's current x angle down by maxAngle*3 in 0.1 s. The
				// callbacks are sent to this ball's object, which then writes the value onto the
				// ring parent.
				iTween.ValueTo (gameObject, iTween.Hash ("from", touchedRingParentGameobject.transform.localEulerAngles.x,
		                                         "to", touchedRingParentGameobject.transform.localEulerAngles.x + maxAngle * 3, 
		                                         "time", 0.1f,                                             
		                                         "onupdatetarget", gameObject, 
		                                         "onupdate", "UpdateRotationValueOfRing", 
		                                         "oncomplete", "TweenRotationUpOfBasket", 
		                                         "easetype", iTween.EaseType.easeInOutSine));
		}

		void TweenRotationUpOfBasket ()
		{

				// Started by the first tween's oncomplete; it eases the ring parent back to an x
				// angle of 90 over 0.3 s.
				iTween.ValueTo (gameObject, iTween.Hash ("from", touchedRingParentGameobject.transform.localEulerAngles.x,
		                                         "to", 90f, 
		                                         "time", 0.3f,                                             
		                                         "onupdatetarget", gameObject, 
		                                         "onupdate", "UpdateRotationValueOfRing", 
		                                         "easetype", iTween.EaseType.linear));
		}

		void UpdateRotationValueOfRing (float newValue)
		{
				// Y and z are set to 0, so any other rotation on the ring parent is replaced on
				// every tween step.
				touchedRingParentGameobject.transform.localEulerAngles = new Vector3 (newValue, 0, 0);
		}

		void OnCollisionStay (Collision other)
		{

				if (other.gameObject.tag == "Ground") {
						if (GameController._instance.isGameOver && !didCalledGameOverOfUIManager) {
								didCalledGameOverOfUIManager = true;
								UIManager._instance.Invoke ("OpenGameoverMenuAfterGameOver", 1.0f);		
						}
				}	
		}

		#endregion

	#region On TriggerEnter

		void OnTriggerEnter (Collider other)
		{
				if (other.tag == "CheckForBasketNearby") {
						didEnterCheckForNerabyBasketCollider = true;
				}

				if (other.tag == "ScoreCheckerIn") {
						// Only the first entry per shot counts; the flag stays set until
						// ChangeBoolsBackToOriginal clears it.
						if (!didEnterScoreCheckerCollider) {
								didEnterScoreCheckerCollider = true;

								// A ball falling faster than 6 units/s turns off both rings' mesh
								// colliders so it drops through without bouncing off. They are
								// turned back on when a basket is scored or when the ball leaves
								// the nearby-basket zone.
								if (GetComponent<Rigidbody> ().velocity.y < -6) {			
										GameController._instance.basketLeft.GetComponent<BasketProperties> ().mainRingGameobject.
									GetComponent<MeshCollider> ().enabled = false;
										GameController._instance.basketRight.GetComponent<BasketProperties> ().mainRingGameobject.
									GetComponent<MeshCollider> ().enabled = false;				
								}

						}
				}

				if (other.tag == "Coin") {
						other.gameObject.SetActive (false);
						SoundManager._instance.PlayCoinCollectedClip ();
						// The stored total is incremented first; UpdateCoins then reloads the
						// coins field and every coin label from that stored value.
						PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + 1);
						ScoreManager._instance.UpdateCoins ();				
				}
		}

		#endregion

	#region OnTriggerExit

		void OnTriggerExit (Collider other)
		{
				if (other.tag == "CheckForBasketNearby") {
						ChangeBoolsBackToOriginal ();
				}

				if (other.tag == "ScoreCheckerOut") {

				}

				// A basket needs the ball to have entered the top checker earlier in this shot and
				// to be falling, or at rest, as it leaves the bottom checker. A ball pushed up
				// from below therefore does not score.
				if (other.tag == "ScoreCheckerOut" && didEnterScoreCheckerCollider && !isMovingUp) {
						GameController._instance.basketLeft.GetComponent<BasketProperties> ().mainRingGameobject.GetComponent<MeshCollider> ().enabled = true;
						GameController._instance.basketRight.GetComponent<BasketProperties> ().mainRingGameobject.GetComponent<MeshCollider> ().enabled = true;

						PlayerPrefs.SetInt ("TotalBaskets", PlayerPrefs.GetInt ("TotalBaskets") + 1);

						// Turns off this checker collider so the same trigger can't report a
						// second basket for this shot.
						other.enabled = false;

						// The gameplay timer coroutine starts on the first basket, with the time
						// step chosen by gameplay type, and is not started again while
						// isTimerStarted is true.
						if (!UIManager._instance.commonGameplayMenu.isTimerStarted) {

								if (UIManager._instance.currentGameplayType == "ClassicEndless") {
										UIManager._instance.StartCoroutine (
								UIManager._instance.UpdateTimerForGameplayAccordingToGameplayType
								(UIManager._instance.
										timeStepForClassicGameplayUpdateOfUiSlider));		
								} else {
										UIManager._instance.StartCoroutine (
								UIManager._instance.UpdateTimerForGameplayAccordingToGameplayType
								(UIManager._instance.
										timeStepForTimetrialUpdateTimer));		
								}

						}

						GameController._instance.TweenCamera ();

						// A ring touch at y speed above -6 breaks the combo unless the game is
						// over: the multiplier becomes 0 before UpdateScores, so this basket earns
						// 1 point. A faster ring shot is a fast shot. A basket that never touched
						// the ring leaves both the flag and the multiplier as they were.
						if (didTouchedRing) {
								if (GetComponent<Rigidbody> ().velocity.y > -6 && !GameController._instance.isGameOver) {
										isFastShot = false;
										ScoreManager._instance.multiplier = 0;
								} else {
										isFastShot = true;							
								}
						}

						// After game over every basket is a buzzer beater and never a fast shot,
						// overriding the result just set.
						if (GameController._instance.isGameOver) {
								isBuzzerBeater = true;
								isFastShot = false;							
						}

						// Board but not ring: sets the reason text, counts an off-the-board shot
						// and cheers the crowd of the court saved under SelectedCourt.
						if (didTouchedBoard && !didTouchedRing) {													
								UIManager._instance.AssignAReasonForScore ("未上篮");
								PlayerPrefs.SetInt ("TotalOffTheBoardShots", PlayerPrefs.GetInt ("TotalOffTheBoardShots") + 1);
								isOffTheBoardShot = true;
								UIManager._instance.purchaseCourtsMenu.
						allBGAvailable [PlayerPrefs.GetInt ("SelectedCourt")].
						GetComponent<CourtProperties> ().AnimateCrowdForExcitement ();
								SoundManager._instance.PlayCrowdClip ();
						}

						// No contact with board or ring: counts a clean shot, and in TimeTrial
						// adds one second to the remaining time and redraws the timer text.
						if (!didTouchedBoard && !didTouchedRing) {							
								UIManager._instance.AssignAReasonForScore ("清空投篮");												
								PlayerPrefs.SetInt ("TotalCleanShots", PlayerPrefs.GetInt ("TotalCleanShots") + 1);
								UIManager._instance.purchaseCourtsMenu.
						allBGAvailable [PlayerPrefs.GetInt ("SelectedCourt")].
						GetComponent<CourtProperties> ().AnimateCrowdForExcitement ();
								SoundManager._instance.PlayCrowdClip ();

								if (UIManager._instance.currentGameplayType == "TimeTrial") {
										UIManager._instance.timeTrialGameMenu.timeRemainingForTimeTrialGame++;
										UIManager._instance.timeTrialGameMenu.timerText.text = 
											UIManager._instance.timeTrialGameMenu.timeRemainingForTimeTrialGame.ToString ();
								}

						}

						// Runs after the combo decision above, so a reset multiplier already
						// applies to this basket. It also runs before SwitchSide, so its
						// isBallGoingLeft read comes before any side change SwitchSide makes.
						ScoreManager._instance.UpdateScores ();

						UIManager._instance.InstantiateIncrementedScoreText ();
						GameController._instance.SwitchSide ();

						UIManager._instance.ResetTimerSliderAfterEverySuccessfulScore ();

						GameOverHelperScript._instance.UpdateFreeGiftPanel ();

						// isOffTheBoardShot was set earlier in this same call, so a board-only
						// basket never gets this bonus reason; only a fast ring shot does.
						if (!isOffTheBoardShot && !isClearShot && isFastShot) {						
								UIManager._instance.AssignAReasonForScore ("五连击");						
								PlayerPrefs.SetInt ("TotalHighShots", PlayerPrefs.GetInt ("TotalHighShots") + 1);
								UIManager._instance.purchaseCourtsMenu.
						allBGAvailable [PlayerPrefs.GetInt ("SelectedCourt")].
						GetComponent<CourtProperties> ().AnimateCrowdForExcitement ();
								SoundManager._instance.PlayCrowdClip ();
						}

						if (UIManager._instance.currentGameplayType == "ClassicEndless") {
								UIManager._instance.CheckIfBasketWhenTimeAlreadyRanOut ();
						}

						SoundManager._instance.PlayBallInBasketClip ();
				}
		}

		#endregion

	#region Change Bools Back To Original

		/// <summary>
		/// Called on leaving the nearby-basket zone; it re-enables both ring colliders and clears
		/// every per-shot flag. isMovingUp and the game-over flag are not reset.
		/// </summary>
		void ChangeBoolsBackToOriginal ()
		{
				GameController._instance.basketLeft.GetComponent<BasketProperties> ().mainRingGameobject.GetComponent<MeshCollider> ().enabled = true;
				GameController._instance.basketRight.GetComponent<BasketProperties> ().mainRingGameobject.GetComponent<MeshCollider> ().enabled = true;			
				didEnterCheckForNerabyBasketCollider = false;
				didEnterScoreCheckerCollider = false;
				didTouchedBoard = false;
				didTouchedRing = false;
				isClearShot = false;
				isFastShot = false;
				isOffTheBoardShot = false;
				isBuzzerBeater = false;
		}

	#endregion
}
