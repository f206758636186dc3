/*
 * Exercises the game end to end on the engine in stubs: each test presses buttons with Click,
 * feeds triggers and collisions through Host, lets time pass with Wait, and then reads object
 * state, saved PlayerPrefs, on-screen text and the lines gathered in printed. Reload is given
 * saved key and value pairs, after which the shops and game-over screens reflect those coin and
 * basket totals. Several tests check a value at two moments, once before and once after an
 * effect's duration, which pins down when the effect ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, from the loader to the effects.</summary>
public class FeatureTests : GameTest
{
    /// <summary>
    /// Scene 0 holds the Loader; one 0.02 s step later it is gone and GameController exists, so the
    /// scene change lands within the first frame.
    /// </summary>
    [Fact]
    public void LoaderLoadsTheGameScene()
    {
        Host.Load(0);
        Assert.NotNull(Get("Loader"));
        Wait(0.02f);
        Assert.Null(Get("Loader"));
        Assert.NotNull(Get("GameController"));
    }

    [Fact]
    public void ClassicEndlessStartShowsTheBallAndSlidesOneBasketIn()
    {
        // The ball stays hidden until a game starts; 0.3 s covers the basket's slide in.
        Assert.False(Ball.activeSelf);
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Assert.True(Ball.activeSelf);
        Assert.Equal(-2.5f, Ball.transform.localPosition.y);
        // The side of the basket in play is read from basketLeft rather than assumed: -1.3 for the
        // left one, 1.3 for the right.
        Assert.Equal(InPlay() == GameController._instance.basketLeft ? -1.3f : 1.3f, InPlay().transform.localPosition.x, 3);
        // The two distances add to 4.8: 1.3 for the basket in play plus 3.5 for the one parked on
        // the other side, the same 3.5 checked after a score.
        Assert.Equal(System.Math.Abs(GameController._instance.basketLeft.transform.localPosition.x) + System.Math.Abs(GameController._instance.basketRight.transform.localPosition.x), 4.8f, 3);
        Assert.True(Get(InPlay().name + "/Coin").activeSelf);
        // Starting a game counts once in TotalGames, in either mode.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
        Assert.Equal("ClassicEndless", UIManager._instance.currentGameplayType);
    }

    [Fact]
    public void TimeTrialStartShowsSixtySeconds()
    {
        Click("TimeTrialButton");
        Wait(0.3f);
        Assert.True(Ball.activeSelf);
        Assert.Equal("60", Text("Timer"));
        Assert.Equal("TimeTrial", UIManager._instance.currentGameplayType);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
    }

    [Fact]
    public void TapThrowsTheBallTowardsTheBasketWithSpinSoundAndTrail()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Click("TapArea");
        Rigidbody body = Ball.GetComponent<Rigidbody>();
        // towards is -1 for the left basket and 1 for the right, so the x speed of 1.5 follows the
        // basket's side and the spin's z always has the opposite sign to towards.
        float towards = InPlay() == GameController._instance.basketLeft ? -1f : 1f;
        Assert.Equal(1.5f * towards, body.velocity.x);
        Assert.Equal(7f, body.velocity.y);
        Assert.True(body.angularVelocity.z * towards < 0);
        Assert.Contains("sound Whoosh", printed);
        Assert.Equal("TrailParticle(Clone)", Get("Ball/TrailHolder").transform.GetChild(0).name);
    }

    [Fact]
    public void ABasketScoresSwitchesSidesAndCelebrates()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        GameObject basket = InPlay();
        // Right after the score the fan is excited and the camera is off centre; 0.6 s later the
        // shake has ended and the fan is calm, while the reason text and the +1 popup last until
        // 0.4 s after that.
        Score(-3f, null, 0.02f);
        Assert.Contains("IsExcited=True", Host.Show(Get("Background0/Crowd/Fan0")));
        Assert.NotEqual(0f, Get("MainCamera").transform.localPosition.x);
        Wait(0.6f);
        Assert.Equal(0f, Get("MainCamera").transform.localPosition.x);
        Assert.Equal("1", Text("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("BestScoreClassicEndless"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalBaskets"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCleanShots"));
        Assert.Equal("清空投篮", Text("Reason"));
        Assert.NotEqual(basket, InPlay());
        // The scored basket leaves play and parks 3.5 out on its own side, so -3.5 if it was the
        // left one.
        Assert.Equal(basket == GameController._instance.basketLeft ? -3.5f : 3.5f, basket.transform.localPosition.x, 3);
        Assert.True(UIManager._instance.commonGameplayMenu.isTimerStarted);
        Assert.Contains("sound Swish", printed);
        Assert.Contains("sound Crowd", printed);
        Assert.Equal("+1", Get("ScoreText(Clone)").GetComponent<TextMesh>().text);
        Assert.Contains("IsExcited=False", Host.Show(Get("Background0/Crowd/Fan0")));
        Wait(0.4f);
        Assert.Equal("", Text("Reason"));
        Assert.Null(Get("ScoreText(Clone)"));
    }

    [Fact]
    public void RingHitsTiltTheBasketAndFastFallsOpenTheRing()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        GameObject ringParent = Get(InPlay().name + "/RingParent");
        // After the ring is hit the ring holder is tilted to 105 degrees at 0.1 s and back at 90
        // by 0.44 s.
        Fall(5f);
        Touch("RingParent/Ring");
        Assert.Contains("sound RingHit", printed);
        Wait(0.1f);
        Assert.Equal(105f, ringParent.transform.localEulerAngles.x, 3);
        Wait(0.34f);
        Assert.Equal(90f, ringParent.transform.localEulerAngles.x, 3);
        Touch("Board");
        Assert.Contains("sound Dribble", printed);
        // A fall at -8 through ScoreIn leaves the ring's MeshCollider disabled.
        Fall(-8f);
        Host.Trigger(true, Ball, Get(InPlay().name + "/ScoreIn"));
        Assert.False(Get(InPlay().name + "/RingParent/Ring").GetComponent<MeshCollider>().enabled);
    }

    [Fact]
    public void ACollectedCoinIsCountedEverywhere()
    {
        // Restarts Classic Endless until the coin on the basket in play has an enabled collider,
        // failing after 100 tries; the tries == 0 test forces at least one start.
        for (int tries = 0; tries == 0 || !Get(InPlay().name + "/Coin").GetComponent<BoxCollider>().enabled; tries++)
        {
            Assert.True(tries < 100);
            Click("ClassicEndlessButton");
        }
        Host.Trigger(true, Ball, Get(InPlay().name + "/Coin"));
        Assert.False(Get(InPlay().name + "/Coin").activeSelf);
        // One coin updates TotalCoins, the in-game counter and both shops' coin texts.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("X 1", Text("Coins"));
        Assert.Equal("金币 : 1", Text("BallShopCoins"));
        Assert.Equal("金币 : 1", Text("CourtShopCoins"));
        Assert.Contains("sound Coin", printed);
    }

    [Fact]
    public void ClassicEndlessTimeRunsOutAndTheLandingOpensGameOver()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        // After one score the Classic Endless timer runs out within 2.5 s and its slider reaches
        // 0; the game-over panel waits for the ball to reach Ground and opens between 0.9 and 1.1
        // s after that.
        Score();
        Assert.False(GameController._instance.isGameOver);
        Wait(2.5f);
        Assert.True(GameController._instance.isGameOver);
        Assert.Equal(0f, Get("TimerSlider").GetComponent<Slider>().value);
        Host.Collide(true, Ball, Get("Ground"));
        Wait(0.9f);
        Assert.False(Get("GameOverPanel").activeSelf);
        Wait(0.2f);
        Assert.True(Get("GameOverPanel").activeSelf);
        Assert.True(UIManager._instance.gameOverMenu.isGameOverScreenOpen);
    }

    [Fact]
    public void TimeTrialCountsDownToTheEnd()
    {
        Click("TimeTrialButton");
        Wait(0.3f);
        Score();
        // A score adds one second, so 60 becomes 61; after 60 s the timer shows 1 and play goes
        // on, and one more second gives 0 and game over.
        Assert.Equal("61", Text("Timer"));
        Wait(60f);
        Assert.Equal("1", Text("Timer"));
        Assert.False(GameController._instance.isGameOver);
        Wait(1f);
        Assert.Equal("0", Text("Timer"));
        Assert.True(GameController._instance.isGameOver);
        Host.Collide(false, Ball, Get("Ground"));
        Wait(1f);
        Assert.True(Get("GameOverPanel").activeSelf);
    }

    [Fact]
    public void BallShopUnlocksAndPlaysTheCentredBall()
    {
        // With 450 coins, unlocking Ball2 costs 200 and leaves 250, raising the count to 2 of 20;
        // the button's sprite turns from unlock to play, and a second click selects the ball,
        // skins it and closes the shop.
        Reload(("TotalCoins", 450));
        Click("BallShopButton");
        Wait(0.1f);
        // Drag with -650 leaves the content at -700, and the select button then acts on Ball2.
        Drag("BallsContent", -650f);
        Assert.Equal(-700f, Get("BallsContent").transform.localPosition.x);
        Assert.Equal("UnlockBallButton", Get("SelectBallButton").GetComponent<Image>().sprite.name);
        Click("SelectBallButton");
        Assert.Equal("UnLocked", PlayerPrefs.GetString("Ball2"));
        Assert.Equal(250, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("2/20", Text("BallCount"));
        Assert.False(Get("Ball2/Lock").activeSelf);
        Assert.Equal("PlayButton", Get("SelectBallButton").GetComponent<Image>().sprite.name);
        Click("SelectBallButton");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBall"));
        Assert.Equal("Ball2", Get("Ball/BallSkin").GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.False(Get("BallShop").activeSelf);
    }

    [Fact]
    public void CourtShopSnapsAndTheSelectedCourtIsShown()
    {
        // With court 2 unlocked and selected, only Background2 of the five is shown, and Court2's
        // lock is hidden while Court1's stays.
        Reload(("IsCourtLocked2", "UnLocked"), ("SelectedCourt", 2));
        Assert.Equal(new[] { false, false, true, false, false }, Enumerable.Range(0, 5).Select(i => Get("Background" + i).activeSelf));
        Assert.True(Get("MovingCars").activeSelf);
        Assert.False(Get("Court2/Lock").activeSelf);
        Assert.True(Get("Court1/Lock").activeSelf);
        Click("CourtShopButton");
        Wait(0.1f);
        // Drag with -500 leaves the content at -462.
        Drag("CourtsContent", -500f);
        Assert.Equal(-462f, Get("CourtsContent").transform.localPosition.x);
    }

    [Fact]
    public void FreeGiftGivesTwiceTheMilestoneAndMovesIt()
    {
        // 500 baskets reach the milestone: the gift pays 1000 coins, twice 500, moves the
        // milestone to 1000 and disables the button, and the 1000 coins make the ball unlock text
        // show.
        Reload(("TotalBaskets", 500));
        Get("GameOverPanel").SetActive(true);
        Assert.Equal("收集", Text("GiftText"));
        Click("GiftButton");
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1000, PlayerPrefs.GetInt("NextMilestoneForBaskets"));
        Assert.False(Get("GiftButton").GetComponent<Button>().enabled);
        Assert.Equal("500 投篮\n获得", Text("GiftText"));
        Assert.Equal("赢得\n新球", Text("UnlockBallText"));
    }

    [Fact]
    public void GameOverScreenShowsWhatCoinsAndBasketsAllow()
    {
        // 250 coins allow an unlock and 150 fall 50 short, which fits a price of 200; 499 baskets
        // leave 1 to the 500 gift, and 120 leave 380.
        Reload(("TotalCoins", 250), ("TotalBaskets", 499));
        Assert.True(Get("UnlockBallButton").GetComponent<Button>().enabled);
        Assert.Equal("NewBallReady", Get("UnlockBallButton").GetComponent<Image>().sprite.name);
        Assert.Equal("赢得\n新球", Text("UnlockBallText"));
        Assert.False(Get("GiftButton").GetComponent<Button>().enabled);
        Assert.Equal("GiftWaiting", Get("GiftButton").GetComponent<Image>().sprite.name);
        Assert.Equal("1 投篮\n获得", Text("GiftText"));
        Reload(("TotalCoins", 150), ("TotalBaskets", 120));
        Assert.False(Get("UnlockBallButton").GetComponent<Button>().enabled);
        Assert.Equal("NewBallWaiting", Get("UnlockBallButton").GetComponent<Image>().sprite.name);
        Assert.Equal("50\n获得", Text("UnlockBallText"));
        Assert.Equal("380 投篮\n获得", Text("GiftText"));
    }

    [Fact]
    public void CameraFitsTheWidthMovesSidewaysAndZoomsOut()
    {
        Camera camera = Get("MainCamera").GetComponent<Camera>();
        // The orthographic size starts at 1138 / 31.19 / 2, about 18.24; zooming out adds 3,
        // giving about 21.24, and the first placement moves GameObjects to x -3.5.
        Assert.Equal(1138f / 31.19f / 2f, camera.orthographicSize, 3);
        Get("GameObjects").SendMessage("NextPlacementOfCameraForFirstTime");
        Get("GameObjects").SendMessage("ZoomOutCamera");
        Wait(0.5f);
        Assert.Equal(-3.5f, Get("GameObjects").transform.localPosition.x, 3);
        Assert.Equal(1138f / 31.19f / 2f + 3f, camera.orthographicSize, 3);
    }

    [Fact]
    public void SideWallsWrapTheBallToTheOtherSide()
    {
        Click("ClassicEndlessButton");
        // A side wall moves the ball to 1.75 inside the opposite side, -1.75 after the right wall,
        // and keeps its height of -2.5.
        Host.Trigger(true, Ball, Get("RightWall"));
        Assert.Equal(-1.75f, Ball.transform.localPosition.x);
        Host.Trigger(true, Ball, Get("LeftWall"));
        Assert.Equal(1.75f, Ball.transform.localPosition.x);
        Assert.Equal(-2.5f, Ball.transform.localPosition.y);
    }

    [Fact]
    public void FpsReadoutAveragesAndColoursTheFrameRate()
    {
        // The readout shows one over the frame step: 50.0 with the default step, 20.0 for 0.05 s
        // steps and 5.0 for 0.2 s steps, coloured green, yellow and red.
        Wait(0.5f);
        Assert.Contains("GUI label '50.0' green", Host.Visible());
        Wait(0.5f, 0.05f);
        Assert.Contains("GUI label '20.0' yellow", Host.Visible());
        Wait(0.6f, 0.2f);
        Assert.Contains("GUI label '5.0' red", Host.Visible());
    }

    [Fact]
    public void ClockHandsTurnAndResetWhenShown()
    {
        // One 0.02 s step turns the minute hand by -2 degrees and the second hand by -8, which
        // localEulerAngles reports as 358 and 352; hiding and showing the panel again sets the
        // second hand back to 0.
        Get("GameOverPanel").SetActive(true);
        Wait(0.02f);
        Assert.Equal(358f, Get("Clock/MinuteHand").transform.localEulerAngles.z, 3);
        Assert.Equal(352f, Get("Clock/SecondHand").transform.localEulerAngles.z, 3);
        Get("GameOverPanel").SetActive(false);
        Get("GameOverPanel").SetActive(true);
        Assert.Equal(0f, Get("Clock/SecondHand").transform.localEulerAngles.z);
    }

    [Fact]
    public void SpawnedEffectsDestroyThemselves()
    {
        // The trail clone from a tap is still under TrailHolder 0.48 s later and gone by 0.52 s.
        Click("ClassicEndlessButton");
        Click("TapArea");
        Wait(0.48f);
        Assert.Equal(1, Get("Ball/TrailHolder").transform.childCount);
        Wait(0.04f);
        Assert.Equal(0, Get("Ball/TrailHolder").transform.childCount);
    }
}
