/*
 * Keeps the game-over menu's two reward buttons in step with saved progress: the new-ball button
 * opens at 200 coins, and the free-gift button opens once TotalBaskets reaches
 * NextMilestoneForBaskets. Start sets both from PlayerPrefs. Each public method later refreshes
 * one of them: the ball button from a coin count passed in, the gift button from PlayerPrefs
 * again. A locked button is switched off, given its not-available sprite and labelled with the
 * shortfall.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverHelperScript : MonoBehaviour
{
    public static GameOverHelperScript _instance;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Sets both game over buttons from the saved coins and baskets, so UIManager must exist
    /// before this Start.
    /// </summary>
    void Start()
    {
        UIManager._instance.gameOverMenu.canUnlockANewBall = PlayerPrefs.GetInt("TotalCoins") >= 200;
        // Missing keys read as 0, so with nothing saved, 0 >= 0 makes the gift available at once.
        UIManager._instance.gameOverMenu.isFreeGiftAvailable = PlayerPrefs.GetInt("TotalBaskets") >= PlayerPrefs.GetInt("NextMilestoneForBaskets");
        if (UIManager._instance.gameOverMenu.canUnlockANewBall)
        {
            UIManager._instance.gameOverMenu.unlockANewBallBtn.enabled = true;
            UIManager._instance.gameOverMenu.unlockANewBallBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isNewBallAvailableSprite;
            UIManager._instance.gameOverMenu.coinsRemainingToUnlockNextBallText.text = "赢得\n新球";
        }
        else
        {
            UIManager._instance.gameOverMenu.unlockANewBallBtn.enabled = false;
            UIManager._instance.gameOverMenu.unlockANewBallBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isNewBallNotAvailableSprite;
            // Shows the coins still needed; for example, 150 saved gives 50, followed by the fixed
            // suffix.
            UIManager._instance.gameOverMenu.coinsRemainingToUnlockNextBallText.text = (200 - PlayerPrefs.GetInt("TotalCoins")) + "\n获得";
        }

        //Check the conditions for the free panel, similar to unlock new ball btn
        if (UIManager._instance.gameOverMenu.isFreeGiftAvailable)
        {
            UIManager._instance.gameOverMenu.freeGiftBtn.enabled = true;
            UIManager._instance.gameOverMenu.freeGiftBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isFreeGiftAvailableSprite;
            UIManager._instance.gameOverMenu.freeGiftTimerText.text = "收集";
        }
        else
        {
            UIManager._instance.gameOverMenu.freeGiftBtn.enabled = false;
            UIManager._instance.gameOverMenu.freeGiftBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isFreeGiftNotAvailableSprite;
            // Shows the baskets still needed: a milestone of 30 with 22 baskets gives 8.
            UIManager._instance.gameOverMenu.freeGiftTimerText.text = (PlayerPrefs.GetInt("NextMilestoneForBaskets") - PlayerPrefs.GetInt("TotalBaskets")) + " 投篮\n获得";
        }
    }

    public void UpdateCoinsOnGameOverUIForBallPurchase(int coins)
    {
        // Same 200-coin threshold as Start, but judged on the argument rather than the saved
        // total, so callers must pass the current coin count.
        if (coins >= 200)
        {
            UIManager._instance.gameOverMenu.unlockANewBallBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isNewBallAvailableSprite;
            UIManager._instance.gameOverMenu.unlockANewBallBtn.enabled = true;
            UIManager._instance.gameOverMenu.coinsRemainingToUnlockNextBallText.text = "赢得\n新球";
        }
        else
        {
            UIManager._instance.gameOverMenu.unlockANewBallBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isNewBallNotAvailableSprite;
            UIManager._instance.gameOverMenu.unlockANewBallBtn.enabled = false;
            UIManager._instance.gameOverMenu.coinsRemainingToUnlockNextBallText.text = (200 - coins) + "\n获得";
        }
    }

    public void UpdateFreeGiftPanel()
    {
        Debug.Log(PlayerPrefs.GetInt("TotalBaskets") + " "  + PlayerPrefs.GetInt("NextMilestoneForBaskets"));
        // Reads both keys afresh, so call this after TotalBaskets or NextMilestoneForBaskets
        // changes.
        if(PlayerPrefs.GetInt("TotalBaskets") >= PlayerPrefs.GetInt("NextMilestoneForBaskets"))
        {
            UIManager._instance.gameOverMenu.freeGiftBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isFreeGiftAvailableSprite;
            UIManager._instance.gameOverMenu.freeGiftBtn.enabled = true;
            UIManager._instance.gameOverMenu.freeGiftTimerText.text = "收集";
        }
        else
        {
            UIManager._instance.gameOverMenu.freeGiftBtn.GetComponent<Image>().sprite = UIManager._instance.gameOverMenu.isFreeGiftNotAvailableSprite;
            UIManager._instance.gameOverMenu.freeGiftBtn.enabled = false;
            // In this branch baskets are below the milestone, so the count shown is at least 1.
            UIManager._instance.gameOverMenu.freeGiftTimerText.text = (PlayerPrefs.GetInt("NextMilestoneForBaskets") - PlayerPrefs.GetInt("TotalBaskets")) + " 投篮\n获得";
        }
    }
}
