/*
 * Plays games through the GameTest helpers and checks the rules by reading score and reason texts,
 * the ScoreManager and GameController singletons, scene object states and saved PlayerPrefs. Each
 * test starts in the fresh scene the base constructor builds; Reload keeps earlier PlayerPrefs
 * unless a test deletes them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the game rests on: scoring, shot reasons, fire, prices, thresholds, game over.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void EachBasketAddsOnePlusTheMultiplierAndASlowRingTouchResetsIt()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        // Three clean baskets must total 6 with the multiplier at 3; the fourth, touching the ring
        // at the default speed of -3, adds only 1 and drops the multiplier to 1.
        Score();
        Score();
        Score();
        Assert.Equal("6", Text("Score"));
        Assert.Equal(3, ScoreManager._instance.multiplier);
        Score(-3f, () => Touch("RingParent/Ring"));
        Assert.Equal("7", Text("Score"));
        Assert.Equal(1, ScoreManager._instance.multiplier);
        Assert.Equal(7, PlayerPrefs.GetInt("BestScoreClassicEndless"));
        Assert.Equal(0, PlayerPrefs.GetInt("BestScoreTimeTrial"));
    }

    [Fact]
    public void ShotReasonsFollowWhatTheBallTouched()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Score(-3f, () => Touch("Board"));
        Assert.Equal("未上篮", Text("Reason"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalOffTheBoardShots"));
        // At -8 the ring touch counts a high shot, not a clean one, and the multiplier still
        // reaches 2, unlike the slow ring touch in the first test.
        Score(-8f, () => Touch("RingParent/Ring"));
        Assert.Equal("五连击", Text("Reason"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalHighShots"));
        Assert.Equal(2, ScoreManager._instance.multiplier);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCleanShots"));
    }

    [Fact]
    public void FiveTimesMultiplierLightsTheFireAndStopsTheTrail()
    {
        // Vibration is saved on before loading, so the vibrate line printed through Host.output
        // can be checked after four and then five baskets.
        Reload(("IsVibrationOn", "true"));
        Click("ClassicEndlessButton");
        Wait(0.3f);
        for (int i = 0; i < 4; i++)
        {
            Score();
        }
        Assert.DoesNotContain("vibrate", printed);
        Assert.False(Get("Ball/FireOverlay").activeSelf);
        // Read before Score, which waits while the next basket slides in, after which InPlay names
        // the other basket.
        string scored = InPlay().name;
        Score();
        Assert.Contains("vibrate", printed);
        Assert.True(Get("Ball/FireOverlay").activeSelf);
        Assert.True(Get("Ball/FireTrailHolder").activeSelf);
        Assert.False(Get("Ball/TrailHolder").activeSelf);
        Assert.True(Get(scored + "/Flame").activeSelf);
        Assert.Equal(Color.red, Get(scored + "/RingParent/Ring").GetComponent<MeshRenderer>().material.color);
        Assert.Equal("BurningNet", Get(scored + "/Net").GetComponent<MeshRenderer>().material.name);
        Click("TapArea");
        Assert.Equal(0, Get("Ball/TrailHolder").transform.childCount);
    }

    [Fact]
    public void BeatingTheRecordShowsTheParticleOnceAGameButNotInTheFirstGame()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Score();
        Assert.Equal(0, Get("HighScoreParticles").transform.childCount);
        // The first game has no saved best, so its basket spawns no particle; after Reload the
        // saved best is 1, and two baskets must spawn one particle and raise the best to 3.
        Reload();
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Score();
        Score();
        Assert.Equal(1, Get("HighScoreParticles").transform.childCount);
        Assert.Equal(3, PlayerPrefs.GetInt("BestScoreClassicEndless"));
    }

    [Fact]
    public void ABallCostsTwoHundredCoins()
    {
        // At 199 coins buying ball 1 must change nothing: the key stays empty and the count stays
        // 1/20.
        Reload(("TotalCoins", 199));
        ScoreManager._instance.UnlockANewBall(1);
        Assert.Equal("", PlayerPrefs.GetString("Ball1"));
        Assert.Equal(199, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("1/20", Text("BallCount"));
    }

    [Fact]
    public void CourtsUnlockAtFiveTenFifteenAndTwentyBalls()
    {
        foreach (int balls in new[] { 5, 10, 15, 20 })
        {
            PlayerPrefs.DeleteAll();
            // For balls = 10 this saves Ball0 to Ball8 and 200 coins; buying Ball9 must show
            // 10/20, unlock court 2 and leave court 3 locked.
            Reload(Enumerable.Range(0, balls - 1).Select(i => ("Ball" + i, (object)"UnLocked")).Append(("TotalCoins", 200)).ToArray());
            Assert.Equal("", PlayerPrefs.GetString("IsCourtLocked" + balls / 5));
            ScoreManager._instance.UnlockANewBall(balls - 1);
            Assert.Equal(balls + "/20", Text("BallCount"));
            Assert.Equal("UnLocked", PlayerPrefs.GetString("IsCourtLocked" + balls / 5));
            Assert.False(Get("Court" + balls / 5 + "/Lock").activeSelf);
            Assert.Equal("", PlayerPrefs.GetString("IsCourtLocked" + (balls / 5 + 1)));
        }
    }

    [Fact]
    public void TheGameOverScreenOpensOnlyOnceAGame()
    {
        Reload(("TotalCoins", 200));
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Score();
        Wait(3f);
        Host.Collide(true, Ball, Get("Ground"));
        Wait(1.1f);
        // The shop button closes the panel, and a second ground hit must not open it again.
        Click("UnlockBallButton");
        Assert.True(Get("BallShop").activeSelf);
        Assert.False(Get("GameOverPanel").activeSelf);
        Host.Collide(true, Ball, Get("Ground"));
        Host.Collide(false, Ball, Get("Ground"));
        Wait(1.1f);
        Assert.False(Get("GameOverPanel").activeSelf);
    }

    [Fact]
    public void ABuzzerBeaterKeepsAClassicEndlessGameGoing()
    {
        Click("ClassicEndlessButton");
        Wait(0.3f);
        Score();
        Wait(3f);
        Assert.True(GameController._instance.isGameOver);
        // A basket after the game is over resumes it with multiplier 2, despite the slow ring
        // touch, and a timer slider between 2 and 2.5.
        Score(-3f, () => Touch("RingParent/Ring"));
        Assert.False(GameController._instance.isGameOver);
        Assert.Equal(2, ScoreManager._instance.multiplier);
        Assert.InRange(Get("TimerSlider").GetComponent<Slider>().value, 2f, 2.5f);
        Host.Collide(true, Ball, Get("Ground"));
        Wait(1.1f);
        Assert.False(Get("GameOverPanel").activeSelf);
    }
}
