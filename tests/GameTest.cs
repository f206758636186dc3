using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and a fresh scene 1 of the example, one frame played;
/// it then plays as the player (buttons, drags) and the engine (frames, physics events) would.
/// </summary>
public abstract class GameTest
{
    protected readonly List<string> printed = new List<string>();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Host.Mouse(false);
        Host.output = printed.Add;
        Scenes.Register();
        Host.Load(1);
        Wait(0.02f);
    }

    /// <summary>Saved values as a previous session would leave them, then the scene loaded again.</summary>
    protected static void Reload(params (string key, object value)[] saved)
    {
        foreach (var (key, value) in saved)
        {
            if (value is int number)
            {
                PlayerPrefs.SetInt(key, number);
            }
            else
            {
                PlayerPrefs.SetString(key, (string)value);
            }
        }
        Host.Load(1);
        Wait(0.02f);
    }

    protected static GameObject Get(string path)
    {
        return Host.Find(path);
    }

    protected static GameObject Ball
    {
        get { return Get("Ball"); }
    }

    protected static void Wait(float seconds, float deltaTime = 0.02f)
    {
        Host.Run(seconds, deltaTime);
    }

    protected static void Click(string path)
    {
        Host.Press(Get(path).GetComponent<Button>());
    }

    protected static string Text(string path)
    {
        return Get(path).GetComponent<Text>().text;
    }

    protected static void Fall(float speed)
    {
        Ball.GetComponent<Rigidbody>().velocity = new Vector3(0f, speed, 0f);
        Host.Step(0.02f);
    }

    /// <summary>The basket that the ball is thrown at.</summary>
    protected static GameObject InPlay()
    {
        return GameController._instance.isBallGoingLeft ? GameController._instance.basketRight : GameController._instance.basketLeft;
    }

    /// <summary>The ball drops through the basket in play at the given speed, then leaves its zone and the
    /// next basket slides in during the seconds after.</summary>
    protected static void Score(float speed = -3f, System.Action touches = null, float after = 0.6f)
    {
        string basket = InPlay().name;
        Host.Trigger(true, Ball, Get(basket + "/Nearby"));
        touches?.Invoke();
        Fall(speed);
        Host.Trigger(true, Ball, Get(basket + "/ScoreIn"));
        Host.Trigger(false, Ball, Get(basket + "/ScoreOut"));
        Host.Trigger(false, Ball, Get(basket + "/Nearby"));
        Wait(after);
    }

    /// <summary>A finger holds, moves the scroll content to x and lets go; the snap has time to end.</summary>
    protected static void Drag(string content, float x)
    {
        Host.Mouse(true);
        Get(content).transform.localPosition = new Vector3(x, 0f, 0f);
        Wait(0.1f);
        Host.Mouse(false);
        Wait(0.3f);
    }

    protected static void Touch(string part)
    {
        Host.Collide(true, Ball, Get(InPlay().name + "/" + part));
    }
}
