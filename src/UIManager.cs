using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the menus, the gameplay mode and the timers of both modes; other scripts reach it through
/// the static _instance set in Awake.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager _instance;

    [System.Serializable]
    public class GameOverMenu
    {
        public GameObject gameOverPanel;
        public bool isGameOverScreenOpen;
        public bool canUnlockANewBall, isFreeGiftAvailable;
        public Button unlockANewBallBtn, freeGiftBtn;
        public Sprite isNewBallAvailableSprite, isNewBallNotAvailableSprite;
        public Sprite isFreeGiftAvailableSprite, isFreeGiftNotAvailableSprite;
        public Text coinsRemainingToUnlockNextBallText, freeGiftTimerText;
    }

    [System.Serializable]
    public class PurchaseBallsMenu
    {
        public GameObject purchaseBallsPanel;
        public int numberOfUnlockedBalls;
        public Text noOfUnLockedBallsText, availableCoinsText;
        public Button selectBallBtn;
    }

    [System.Serializable]
    public class PurchaseCourtsMenu
    {
        public Text availableCoinsText;
        /// <summary>One background a court, in the order of the court shop's items.</summary>
        public List<GameObject> allBGAvailable = new List<GameObject>();
    }

    [System.Serializable]
    public class CommonGameplayMenu
    {
        public Text coinsText, scoreText, reasonText;
        public Slider timerSlider;
        public bool isTimerStarted;
    }

    [System.Serializable]
    public class TimeTrialGameMenu
    {
        public Text timerText;
        public int timeRemainingForTimeTrialGame;
    }

    public GameOverMenu gameOverMenu = new GameOverMenu();
    public PurchaseBallsMenu purchaseBallsMenu = new PurchaseBallsMenu();
    public PurchaseCourtsMenu purchaseCourtsMenu = new PurchaseCourtsMenu();
    public CommonGameplayMenu commonGameplayMenu = new CommonGameplayMenu();
    public TimeTrialGameMenu timeTrialGameMenu = new TimeTrialGameMenu();

    /// <summary>
    /// "ClassicEndless" or "TimeTrial", set by GameController's mode starts.
    /// </summary>
    public string currentGameplayType;
    public float timeStepForClassicGameplayUpdateOfUiSlider, timeStepForTimetrialUpdateTimer;

    public GameObject incrementedScoreTextPrefab;

    void Awake()
    {
        _instance = this;

        // On the first run the default ball and court (SelectedBall and SelectedCourt 0) are the
        // player's own, and the first free gift waits for 500 baskets.
        if (PlayerPrefs.GetInt("NextMilestoneForBaskets") == 0)
        {
            PlayerPrefs.SetString("Ball0", "UnLocked");
            PlayerPrefs.SetString("IsCourtLocked0", "UnLocked");
            PlayerPrefs.SetInt("NextMilestoneForBaskets", 500);
        }
    }

    /// <summary>
    /// Started on a game's first basket. ClassicEndless lowers the slider by timeStep every timeStep
    /// while the game is not over, and runs for the whole game so a buzzer beater brings the bar back;
    /// TimeTrial counts down from 60, one every timeStep.
    /// </summary>
    public IEnumerator UpdateTimerForGameplayAccordingToGameplayType(float timeStep)
    {
        commonGameplayMenu.isTimerStarted = true;

        if (currentGameplayType == "ClassicEndless")
        {
            while (true)
            {
                yield return new WaitForSeconds(timeStep);
                if (!GameController._instance.isGameOver)
                {
                    commonGameplayMenu.timerSlider.value -= timeStep;
                    if (commonGameplayMenu.timerSlider.value <= 0)
                    {
                        GameController._instance.isGameOver = true;
                    }
                }
            }
        }

        timeTrialGameMenu.timeRemainingForTimeTrialGame = 60;
        while (timeTrialGameMenu.timeRemainingForTimeTrialGame > 0)
        {
            yield return new WaitForSeconds(timeStep);
            timeTrialGameMenu.timeRemainingForTimeTrialGame--;
            timeTrialGameMenu.timerText.text = timeTrialGameMenu.timeRemainingForTimeTrialGame.ToString();
        }
        GameController._instance.isGameOver = true;
    }

    public void ResetTimerSliderAfterEverySuccessfulScore()
    {
        commonGameplayMenu.timerSlider.value = commonGameplayMenu.timerSlider.maxValue;
    }

    /// <summary>
    /// A basket scored after the time ran out is a buzzer beater: the game goes on with the refilled bar.
    /// </summary>
    public void CheckIfBasketWhenTimeAlreadyRanOut()
    {
        if (PlayerBallProperties._instance.isBuzzerBeater)
        {
            GameController._instance.isGameOver = false;
        }
    }

    void OpenGameoverMenuAfterGameOver()
    {
        gameOverMenu.gameOverPanel.SetActive(true);
        gameOverMenu.isGameOverScreenOpen = true;
    }

    public void UpdatingCurrentScoreOnUI()
    {
        commonGameplayMenu.scoreText.text = ScoreManager._instance.score.ToString();
    }

    /// <summary>
    /// The reason shows for one second; a newer reason restarts that second.
    /// </summary>
    public void AssignAReasonForScore(string reason)
    {
        commonGameplayMenu.reasonText.text = reason;
        CancelInvoke("ClearReasonForScore");
        Invoke("ClearReasonForScore", 1f);
    }

    void ClearReasonForScore()
    {
        commonGameplayMenu.reasonText.text = "";
    }

    public void InstantiateIncrementedScoreText()
    {
        GameObject incrementedScoreText = Instantiate(incrementedScoreTextPrefab);
        incrementedScoreText.transform.position = GameController._instance.basketBall.transform.position;
    }

    public void TogglePurchaseBallsMenuPanel()
    {
        purchaseBallsMenu.purchaseBallsPanel.SetActive(!purchaseBallsMenu.purchaseBallsPanel.activeSelf);
    }

    /// <summary>
    /// The game over screen is hidden while the ball shop shows, and shows again when it closes.
    /// </summary>
    public void TogglePurchaseBallMenuFromGameOver()
    {
        TogglePurchaseBallsMenuPanel();
        gameOverMenu.gameOverPanel.SetActive(!purchaseBallsMenu.purchaseBallsPanel.activeSelf);
    }
}
