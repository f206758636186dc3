/*
 * Runs a round of the basket game: a start method readies the ball, counts the game in
 * PlayerPrefs, clears old high-score particles and brings one basket in from a random side.
 * SwitchSide flips isBallGoingLeft and calls both basket tweens: the basket chosen by the flag
 * slides in with a fresh coin, initial colors and a delayed collider, while the other takes
 * burning colors at multiplier 5 or more and slides out after 0.1 s. ApplyForceToBall pushes the
 * ball by the same flag. Basket x tweens run in hundredths and are scaled back in the update
 * callbacks.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController _instance;

    public GameObject basketBall;
    
    public GameObject basketLeft, basketRight, backgroundCourt, before5XMultiplierParticle, highScoreBreakParticle, highScoreBreakParticleParent;
    public GameObject movingCarsBGParent;

    public GameObject leftWall, rightWall;
    public GameObject extremeLeftOut, extremeLeftIn, extremeRightOut, extremeRightIn;
    public float forceFactorX, forceFactorY;
    public float rotationalTorqueAmount;

    public float minHeightOfBasket, maxHeightOfBasket;

    public float startingOrthographicSizeOfCamera;

    /// <summary>
    /// True brings the right basket in and pushes the ball with +forceFactorX; false uses the left
    /// basket and -forceFactorX.
    /// </summary>
    public bool isBallGoingLeft;
    public bool isGameOver;
    /// <summary>
    /// Set when the high-score particle spawns; nothing in this class clears it.
    /// </summary>
    public bool checkForInstantiateParticleOnlyOnceInGameolay;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Both baskets begin at their out marks, and starts and switches tween them in from there.
        basketLeft.transform.localPosition = extremeLeftOut.transform.localPosition;
        basketRight.transform.localPosition = extremeRightOut.transform.localPosition;
        startingOrthographicSizeOfCamera = Camera.main.orthographicSize;
        basketBall.SetActive(false);
    }

    public void ClassicEndlessGameplayStart()
    {
        basketBall.SetActive(true);
        UIManager._instance.currentGameplayType = "ClassicEndless";
        basketBall.transform.localPosition = new Vector3(0, -2.5f, 0);
        ScoreManager._instance.didBreakTheHighScoreThisTime = false;
        // A missing key reads as 0, so the first start stores 1;
        // InstantiateParticleOnHighScoreBreak requires a count above 1.
        PlayerPrefs.SetInt("TotalGames", PlayerPrefs.GetInt("TotalGames") + 1);
        

        // Destroy takes effect after the frame, so childCount and child indexes stay fixed while
        // this loop runs.
        for(int i= 0; i < _instance.highScoreBreakParticleParent.transform.childCount; i++)
        {
            Destroy(_instance.highScoreBreakParticleParent.transform.GetChild(i).gameObject);
        }

        // Integer Range(0, 2) yields 0 or 1, so each side is picked half the time.
        isBallGoingLeft = Random.Range(0, 2) > 0;


        if (isBallGoingLeft)
        {
            TweenBasketRight(true);
        }
        else
        {
            TweenBasketLeft(true);
        }
    }

    public void TimeTrialGameplayStart()
    {
        basketBall.SetActive(true);
        UIManager._instance.currentGameplayType = "TimeTrial";
        basketBall.transform.localPosition = new Vector3(0, -2.5f, 0);
        ScoreManager._instance.didBreakTheHighScoreThisTime = false;
        PlayerPrefs.SetInt("TotalGames", PlayerPrefs.GetInt("TotalGames") + 1);


        // Resets the displayed timer; otherwise this start mirrors the classic one.
        UIManager._instance.timeTrialGameMenu.timerText.text = "60";

        for (int i = 0; i < _instance.highScoreBreakParticleParent.transform.childCount; i++)
        {
            Destroy(_instance.highScoreBreakParticleParent.transform.GetChild(i).gameObject);
        }

        isBallGoingLeft = Random.Range(0, 2) > 0;


        if (isBallGoingLeft)
        {
            TweenBasketRight(true);
        }
        else
        {
            TweenBasketLeft(true);
        }
    }

    void TweenBasketLeft(bool isTweeningLeftBasketInside)
    {
        if (isTweeningLeftBasketInside)
        {
            // Incoming basket: a new coin, plus the initial ring color and net material, so a
            // burning look left from its last exit is cleared.
            basketLeft.GetComponent<BasketProperties>().ShowACoin();
            basketLeft.GetComponent<BasketProperties>().mainRingGameobject.GetComponent<MeshRenderer>().material.color = basketLeft.GetComponent<BasketProperties>().initialRingColor;//change ring material color
            basketLeft.GetComponent<BasketProperties>().mainNetGameobject.GetComponent<Renderer>().material = basketLeft.GetComponent<BasketProperties>().initialNetMaterial;

            // Cancel then Invoke restarts the 0.5 s delay on repeated calls instead of queuing
            // several.
            CancelInvoke("DelayInLeftTurningOnCollider");
            Invoke("DelayInLeftTurningOnCollider", 0.5f);
            // Positions are tweened ×100 and divided back in UpdateBasketLeftXPosition; for
            // example, x 3.2 runs as 320 and is written back as 3.2.
            iTween.ValueTo(gameObject, iTween.Hash("from", (basketLeft.transform.localPosition.x) * 100, "to", (extremeLeftIn.transform.localPosition.x) * 100, "time", 0.2f,
            "onupdatetarget", gameObject, "onupdate", "UpdateBasketLeftXPosition", "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            // The outgoing basket takes the burning ring color and net at multiplier 5 or above.
            if (ScoreManager._instance.multiplier >= 5)
            {
                basketLeft.GetComponent<BasketProperties>().mainRingGameobject.GetComponent<MeshRenderer>().material.color = basketLeft.GetComponent<BasketProperties>().burningRingColor;//change ring material color
                basketLeft.GetComponent<BasketProperties>().mainNetGameobject.GetComponent<Renderer>().material = basketLeft.GetComponent<BasketProperties>().burningNetMaterial;
            }

            // Randomizes the opposite basket's height; SwitchSide runs this branch before calling
            // the tween that slides that basket in, so the new height is set before it starts
            // moving.
            basketRight.transform.localPosition = new Vector3(basketRight.transform.localPosition.x, Random.Range(minHeightOfBasket, maxHeightOfBasket), basketRight.transform.localPosition.z);
            CancelInvoke("DelayInGoingBackLeftBasket");
            // The 0.1 s wait delays the exit; cancelling first keeps only the latest pending exit.
            Invoke("DelayInGoingBackLeftBasket", 0.1f);
        }
    }

    void DelayInLeftTurningOnCollider()
    {
        basketLeft.GetComponent<BasketProperties>().scoreColliderOut.GetComponent<BoxCollider>().enabled = true;
    }

    void DelayInGoingBackLeftBasket()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", (basketLeft.transform.localPosition.x) * 100, "to", (extremeLeftOut.transform.localPosition.x) * 100, "time", 0.2f,
           "onupdatetarget", gameObject, "onupdate", "UpdateBasketLeftXPosition", "easetype", iTween.EaseType.easeInOutSine));
    }

    void UpdateBasketLeftXPosition(float newValue)
    {
        basketLeft.transform.localPosition = new Vector3(newValue / 100, basketLeft.transform.localPosition.y, basketLeft.transform.localPosition.z);
    }

    void TweenBasketRight(bool isTweeningRightBasketInside)
    {
        if (isTweeningRightBasketInside)
        {
            basketRight.GetComponent<BasketProperties>().ShowACoin();
            basketRight.GetComponent<BasketProperties>().mainRingGameobject.GetComponent<MeshRenderer>().material.color = basketRight.GetComponent<BasketProperties>().initialRingColor;//change ring material color
            basketRight.GetComponent<BasketProperties>().mainNetGameobject.GetComponent<Renderer>().material = basketRight.GetComponent<BasketProperties>().initialNetMaterial;

            CancelInvoke("DelayInRightTurningOnCollider");
            Invoke("DelayInRightTurningOnCollider", 0.5f);

            iTween.ValueTo(gameObject, iTween.Hash("from", (basketRight.transform.localPosition.x) * 100, "to", (extremeRightIn.transform.localPosition.x) * 100, "time", 0.2f,
             "onupdatetarget", gameObject, "onupdate", "UpdateBasketRightXPosition", "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            if (ScoreManager._instance.multiplier >= 5)
            {
                basketRight.GetComponent<BasketProperties>().mainRingGameobject.GetComponent<MeshRenderer>().material.color = basketRight.GetComponent<BasketProperties>().burningRingColor;
                basketRight.GetComponent<BasketProperties>().mainNetGameobject.GetComponent<Renderer>().material = basketRight.GetComponent<BasketProperties>().burningNetMaterial;
            }

            // Mirror of the left case: sets the left basket's height before SwitchSide slides it
            // in.
            basketLeft.transform.localPosition = new Vector3(basketLeft.transform.localPosition.x, Random.Range(minHeightOfBasket, maxHeightOfBasket), basketLeft.transform.localPosition.z);
            CancelInvoke("DelayInGoingBackRightBasket");
            Invoke("DelayInGoingBackRightBasket", 0.1f);
        }
    }

    void DelayInRightTurningOnCollider()
    {
        basketRight.GetComponent<BasketProperties>().scoreColliderOut.GetComponent<BoxCollider>().enabled = true;
    }

    void DelayInGoingBackRightBasket()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", (basketRight.transform.localPosition.x) * 100, "to", (extremeRightOut.transform.localPosition.x) * 100, "time", 0.2f,
          "onupdatetarget", gameObject, "onupdate", "UpdateBasketRightXPosition", "easetype", iTween.EaseType.easeInOutSine));
    }

    void UpdateBasketRightXPosition(float newValue)
    {
        basketRight.transform.localPosition = new Vector3(newValue / 100, basketRight.transform.localPosition.y, basketRight.transform.localPosition.z);
    }

    /// <summary>
    /// Flip first, then tween: with the new flag true, the left basket exits and the right enters;
    /// false does the reverse.
    /// </summary>
    public void SwitchSide()
    {
        isBallGoingLeft = !isBallGoingLeft;
        TweenBasketLeft(!isBallGoingLeft);
        TweenBasketRight(isBallGoingLeft);
    }

    public void ApplyForceToBall()
    {
        SoundManager._instance.PlayBallAirForceClip();
        if (isBallGoingLeft)
        {
            // Zeroing velocity makes every tap give the same impulse whatever the ball's current
            // motion; the torque sign is opposite to the x push.
            basketBall.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            basketBall.GetComponent<Rigidbody>().AddForce(new Vector3(forceFactorX, forceFactorY, 0), ForceMode.Impulse);
            basketBall.GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, -rotationalTorqueAmount) ,ForceMode.Acceleration);
        }
        else
        {
            basketBall.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            basketBall.GetComponent<Rigidbody>().AddForce(new Vector3(-forceFactorX, forceFactorY, 0), ForceMode.Impulse);
            basketBall.GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, rotationalTorqueAmount) ,ForceMode.Acceleration);
        }

        // Click particles spawn only below the 5x multiplier.
        if(ScoreManager._instance.multiplier < 5)
        {
            InstantiateParticleOnClick();
        }
    }

    void InstantiateParticleOnClick()
    {
        GameObject spawnedParticle = Instantiate(before5XMultiplierParticle);
        // Assigning parent keeps the world transform, so local scale and position are set
        // afterwards to place the particle relative to its new parent.
        spawnedParticle.transform.parent = PlayerBallProperties._instance.particleEffectBefore5XMultiplierWithBall.transform;
        spawnedParticle.transform.localScale = new Vector3(1, 1, 1);
        spawnedParticle.transform.localPosition = new Vector3(0, 0, 1);
    }

    public void InstantiateParticleOnHighScoreBreak()
    {
        Debug.Log(checkForInstantiateParticleOnlyOnceInGameolay + " " + PlayerPrefs.GetInt("TotalGames"));
        // Spawns at most once while the flag is false, and never in the first counted game, since
        // TotalGames is 1 then.
        if (!checkForInstantiateParticleOnlyOnceInGameolay && PlayerPrefs.GetInt("TotalGames") > 1)
        {
            checkForInstantiateParticleOnlyOnceInGameolay = true;//To instantiate the high score break particle only once in a game
            Debug.Log("Instantiating high score break particle");
            GameObject spawnedParticle = Instantiate(highScoreBreakParticle);
            spawnedParticle.transform.parent = highScoreBreakParticleParent.transform;
        }
        
    }

    public void TweenCamera()
    {
        // Shakes the main camera by up to 0.1 in x and y for 0.3 s; the oncomplete message goes to
        // the camera object, where CameraAspect defines CompletionOfShakePosition.
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("time", 0.3f, "amount", new Vector3(0.1f, 0.1f, 0f), "onupdatetarget", Camera.main.gameObject, "oncomplete", "CompletionOfShakePosition", "easetype", iTween.EaseType.easeInOutSine));
    }
}
