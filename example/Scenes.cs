// The host's part of the two scenes that the Unity editor would hold, which are not written: scene 0
// is the loader and scene 1 the game, built in code with the objects, tags, buttons and inspector
// values that the game's scripts read. Art is blank: named placeholder sprites, textures and clips.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Scenes are stored as builders, not as objects, so each load runs its builder again and
        // gets fresh objects.
        Host.scenes[0] = () => Make("Loader").AddComponent<LoadLevelASync>();
        Host.scenes[1] = BuildGame;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            made.transform.parent = parent.transform;
        }
        // The position is set after parenting, so x and y are always local to the parent; a
        // basket's Coin at 1.5 is measured from its basket.
        made.transform.localPosition = new Vector3(x, y, 0f);
        return made;
    }

    static Sprite Art(string name)
    {
        // The name is all that tells placeholder art apart, so the sprite and its texture share it
        // and the tests read it back.
        return new Sprite { name = name, texture = new Texture { name = name } };
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with its image; onClick is the listener the inspector would wire, if any.</summary>
    static Button Press(string name, GameObject parent, System.Action onClick)
    {
        GameObject made = Make(name, parent);
        made.AddComponent<Image>().sprite = Art(name);
        Button button = made.AddComponent<Button>();
        // A null onClick adds no listener, as for SelectBallButton, which starts with none.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>A scroll view: its content holds count items (an image and the named lock children
    /// each) spacing units apart, and a centre marker sits beside the content.</summary>
    static ScrollRect Scroll(string name, GameObject parent, string item, int count, float spacing, params string[] locks)
    {
        // Names come from item: "Ball" gives BallsContent, Ball0 to Ball19 and BallsCenter, the
        // names the snappers are found by below.
        GameObject view = Make(name, parent);
        ScrollRect scroll = view.AddComponent<ScrollRect>();
        // The content is created with a RectTransform so this cast holds; the cast throws for any
        // other transform.
        scroll.content = (RectTransform)new GameObject(item + "sContent", typeof(RectTransform)).transform;
        scroll.content.parent = view.transform;
        for (int i = 0; i < count; i++)
        {
            // Item i sits at i * spacing inside the content. With 350, Ball2 is at 700, so moving
            // the content to -700 brings it to x 0, where the centre marker sits.
            GameObject entry = Make(item + i, scroll.content.gameObject, i * spacing);
            entry.AddComponent<Image>().sprite = Art(item + i);
            foreach (string part in locks)
            {
                // Every item gets the same child names, so a path such as "Ball2/Lock" picks one
                // item's lock.
                Make(part, entry);
            }
        }
        Make(item + "sCenter", view);
        return scroll;
    }

    static GameObject Basket(string name, float x, bool isLeftOne)
    {
        // Baskets start at x ±3.5, the same as ExtremeLeftOut and ExtremeRightOut, at height 1.
        GameObject basket = Make(name, null, x, 1f);
        BasketProperties properties = basket.AddComponent<BasketProperties>();
        properties.isBasketLeftOne = isLeftOne;
        properties.coinGameobject = Make("Coin", basket, 0f, 1.5f, "Coin");
        properties.coinGameobject.AddComponent<SpriteRenderer>();
        properties.coinGameobject.AddComponent<BoxCollider>();
        properties.burningParticleGameobject = Make("Flame", basket);
        properties.scoreColliderIn = Make("ScoreIn", basket, 0f, 0.2f, "ScoreCheckerIn");
        properties.scoreColliderIn.AddComponent<BoxCollider>();
        properties.scoreColliderOut = Make("ScoreOut", basket, 0f, -0.4f, "ScoreCheckerOut");
        properties.scoreColliderOut.AddComponent<BoxCollider>();
        Make("Nearby", basket, 0f, 0f, "CheckForBasketNearby").AddComponent<BoxCollider>();
        // The board goes on the outer side: -0.6 for the left basket and 0.6 for the right.
        Make("Board", basket, isLeftOne ? -0.6f : 0.6f, 0.5f, "Board").AddComponent<BoxCollider>();
        GameObject ringParent = Make("RingParent", basket);
        // 90 degrees about x is the ring's rest angle; in the tests a ring hit tilts it to 105 and
        // it returns to 90.
        ringParent.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
        properties.mainRingGameobject = Make("Ring", ringParent, 0f, 0f, "Ring");
        properties.mainRingGameobject.AddComponent<MeshRenderer>().material = new Material { name = "Ring" };
        properties.mainRingGameobject.AddComponent<MeshCollider>();
        properties.mainNetGameobject = Make("Net", basket, 0f, -0.3f);
        properties.initialNetMaterial = new Material { name = "Net" };
        properties.burningNetMaterial = new Material { name = "BurningNet" };
        properties.mainNetGameobject.AddComponent<MeshRenderer>().material = properties.initialNetMaterial;
        properties.initialRingColor = new Color(1f, 0.5f, 0f);
        properties.burningRingColor = Color.red;
        return basket;
    }

    static void BuildGame()
    {
        // The camera comes first, so a zoom tween (on GameObjects) is applied after CameraAspect sizes it.
        GameObject cameraObject = Make("MainCamera", null, 0f, 0f, "MainCamera");
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraAspect>();
        Make("GameObjects").AddComponent<GameObjectsSideMovementScript>().easeType = iTween.EaseType.easeInOutSine;

        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        ui.timeStepForClassicGameplayUpdateOfUiSlider = 0.1f;
        ui.timeStepForTimetrialUpdateTimer = 1f;
        Make("GameOverHelper").AddComponent<GameOverHelperScript>();

        GameObject ball = Make("Ball", null, 0f, -2.5f, "PlayerBall");
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        Make("BallSkin", ball).AddComponent<MeshRenderer>().material = new Material { name = "BallSkin" };
        PlayerBallProperties ballProperties = ball.AddComponent<PlayerBallProperties>();
        ballProperties.particleEffectBefore5XMultiplierWithBall = Make("TrailHolder", ball);
        ballProperties.particleEffectAfter5XMultiplierWithBall = Make("FireTrailHolder", ball);
        ballProperties.fireOverlay = Make("FireOverlay", ball);
        ballProperties.fireOverlay.SetActive(false);
        Make("Ground", null, 0f, -4f, "Ground").AddComponent<BoxCollider>();

        // Prefabs wait under an inactive holder; Instantiate makes active copies.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        GameObject trail = Make("TrailParticle", prefabs);
        // Trail copies last 0.5 s and high-score bursts 2 s; the tests see a trail still there at
        // 0.48 s and gone by 0.52 s.
        trail.AddComponent<DestroyItselfScript>().durationForDestroyItself = 0.5f;
        GameObject highScore = Make("HighScoreParticle", prefabs);
        highScore.AddComponent<DestroyItselfScript>().durationForDestroyItself = 2f;
        ui.incrementedScoreTextPrefab = Make("ScoreText", prefabs);
        ui.incrementedScoreTextPrefab.AddComponent<TextMesh>();
        ui.incrementedScoreTextPrefab.AddComponent<InstantiatedScoreTextScript>();

        GameController controller = Make("GameController").AddComponent<GameController>();
        controller.basketBall = ball;
        controller.basketLeft = Basket("BasketLeft", -3.5f, true);
        controller.basketRight = Basket("BasketRight", 3.5f, false);
        controller.extremeLeftOut = Make("ExtremeLeftOut", null, -3.5f, 1f);
        // The In points at ±1.3 are where the basket in play sits. With the other basket at ±3.5,
        // the two are 4.8 apart in x, whichever side plays.
        controller.extremeLeftIn = Make("ExtremeLeftIn", null, -1.3f, 1f);
        controller.extremeRightOut = Make("ExtremeRightOut", null, 3.5f, 1f);
        controller.extremeRightIn = Make("ExtremeRightIn", null, 1.3f, 1f);
        foreach (string wall in new[] { "LeftWall", "RightWall" })
        {
            GameObject side = Make(wall, null, wall == "LeftWall" ? -2.2f : 2.2f);
            side.AddComponent<BoxCollider>();
            side.AddComponent<WallProperties>();
        }
        // The walls are fetched back by the names given in the loop, so renaming them there breaks
        // these two lines.
        controller.leftWall = Host.Find("LeftWall");
        controller.rightWall = Host.Find("RightWall");
        controller.before5XMultiplierParticle = trail;
        controller.highScoreBreakParticle = highScore;
        controller.highScoreBreakParticleParent = Make("HighScoreParticles");
        // A tap sets the ball's velocity to (±1.5, 7), as the tap test checks.
        controller.forceFactorX = 1.5f;
        controller.forceFactorY = 7f;
        controller.rotationalTorqueAmount = 10f;
        controller.minHeightOfBasket = 0f;
        controller.maxHeightOfBasket = 2f;

        controller.backgroundCourt = Make("Courts");
        // Backgrounds are added in index order, so the list index is the court number. The step
        // after the loop reads index 2, so at least three must exist.
        for (int i = 0; i < 5; i++)
        {
            GameObject background = Make("Background" + i, controller.backgroundCourt);
            CourtProperties court = background.AddComponent<CourtProperties>();
            court.crowdParent = Make("Crowd", background);
            for (int fan = 0; fan < 3; fan++)
            {
                Make("Fan" + fan, court.crowdParent).AddComponent<Animator>();
            }
            ui.purchaseCourtsMenu.allBGAvailable.Add(background);
        }
        // The moving cars belong to court 2 and start hidden; the tests see them shown once court
        // 2 is selected.
        controller.movingCarsBGParent = Make("MovingCars", ui.purchaseCourtsMenu.allBGAvailable[2]);
        controller.movingCarsBGParent.SetActive(false);

        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager sounds = sound.AddComponent<SoundManager>();
        sounds.ballDrippleClip = new AudioClip { name = "Dribble" };
        sounds.ballHitOnRingClip = new AudioClip { name = "RingHit" };
        sounds.coinCollectedClip = new AudioClip { name = "Coin" };
        sounds.crowdClip = new AudioClip { name = "Crowd" };
        sounds.ballInBasketClip = new AudioClip { name = "Swish" };
        sounds.ballAirForceClip = new AudioClip { name = "Whoosh" };
        Make("HUD").AddComponent<HUDFPS>();
        ScoreManager scores = Make("ScoreManager").AddComponent<ScoreManager>();
        scores.unlockBallBtnImage = Art("UnlockBallButton");
        scores.playWithSelectedBallBtn = Art("PlayButton");

        GameObject canvas = Make("Canvas");
        // The listeners capture controller, ui and scores, so each must exist before the button
        // that calls it; the gift button needs scores from above.
        Press("ClassicEndlessButton", canvas, () => controller.ClassicEndlessGameplayStart());
        Press("TimeTrialButton", canvas, () => controller.TimeTrialGameplayStart());
        Press("TapArea", canvas, () => controller.ApplyForceToBall());
        Press("BallShopButton", canvas, () => ui.TogglePurchaseBallsMenuPanel());
        ui.commonGameplayMenu.scoreText = Label("Score", canvas, "0");
        ui.commonGameplayMenu.reasonText = Label("Reason", canvas);
        ui.commonGameplayMenu.coinsText = Label("Coins", canvas);
        ui.commonGameplayMenu.timerSlider = Make("TimerSlider", canvas).AddComponent<Slider>();
        ui.commonGameplayMenu.timerSlider.maxValue = 3f;
        // The slider starts full at 3; any later value is clamped into 0 to 3.
        ui.commonGameplayMenu.timerSlider.value = 3f;
        ui.timeTrialGameMenu.timerText = Label("Timer", canvas);

        GameObject gameOver = Make("GameOverPanel", canvas);
        gameOver.SetActive(false);
        ui.gameOverMenu.gameOverPanel = gameOver;
        ui.gameOverMenu.unlockANewBallBtn = Press("UnlockBallButton", gameOver, () => ui.TogglePurchaseBallMenuFromGameOver());
        ui.gameOverMenu.coinsRemainingToUnlockNextBallText = Label("UnlockBallText", gameOver);
        ui.gameOverMenu.freeGiftBtn = Press("GiftButton", gameOver, () => scores.FreeGift());
        ui.gameOverMenu.freeGiftTimerText = Label("GiftText", gameOver);
        ui.gameOverMenu.isNewBallAvailableSprite = Art("NewBallReady");
        ui.gameOverMenu.isNewBallNotAvailableSprite = Art("NewBallWaiting");
        ui.gameOverMenu.isFreeGiftAvailableSprite = Art("GiftReady");
        ui.gameOverMenu.isFreeGiftNotAvailableSprite = Art("GiftWaiting");
        ClockRevolvingScript clock = Make("Clock", gameOver).AddComponent<ClockRevolvingScript>();
        clock.pin1 = Make("MinuteHand", clock.gameObject);
        clock.pin2 = Make("SecondHand", clock.gameObject);
        clock.speedOfMovement = 2f;

        GameObject ballShop = Make("BallShop", canvas);
        ballShop.SetActive(false);
        ui.purchaseBallsMenu.purchaseBallsPanel = ballShop;
        ui.purchaseBallsMenu.availableCoinsText = Label("BallShopCoins", ballShop);
        ui.purchaseBallsMenu.noOfUnLockedBallsText = Label("BallCount", ballShop, "0/20");
        ui.purchaseBallsMenu.selectBallBtn = Press("SelectBallButton", ballShop, null);
        // Twenty balls 350 apart, matching the "0/20" count label.
        ScrollRect balls = Scroll("BallsView", ballShop, "Ball", 20, 350f, "Lock");
        DragSnapperBallPurchaseMenu ballSnapper = balls.gameObject.AddComponent<DragSnapperBallPurchaseMenu>();
        ballSnapper.ballPurchaseScrollRect = balls;
        // Found by the name that Scroll built from "Ball" plus "sCenter"; changing the item word
        // breaks this lookup.
        ballSnapper.centerPointReferenceGameObject = Host.Find("BallsCenter");
        ballSnapper.scrollContentPositionForEachItemInCenter = new List<float>();

        // The court shop opens and closes through GameObject.SetActive, as inspector listeners do.
        GameObject courtShop = Make("CourtShop", canvas);
        courtShop.SetActive(false);
        Press("CourtShopButton", canvas, () => courtShop.SetActive(true));
        Press("CloseCourtShopButton", courtShop, () => courtShop.SetActive(false));
        ui.purchaseCourtsMenu.availableCoinsText = Label("CourtShopCoins", courtShop);
        // Five courts 462 apart. In the tests a drag to -500 snaps to -462, Court1's place.
        ScrollRect courts = Scroll("CourtsView", courtShop, "Court", 5, 462f, "Lock", "LockText");
        DragSnapperCourtsPurchaseMenu courtSnapper = courts.gameObject.AddComponent<DragSnapperCourtsPurchaseMenu>();
        courtSnapper.courtsPurchaseScrollRect = courts;
        courtSnapper.centerPointReferenceGameObject = Host.Find("CourtsCenter");
        courtSnapper.scrollContentPositionForEachItemInCenter = new List<float>();

        // Set last, after Scroll has built both contents.
        scores.contentAllBallsParent = balls.content.gameObject;
        scores.contentAllCourtsParent = courts.content.gameObject;
    }
}
