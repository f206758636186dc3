using UnityEngine;

/// <summary>
/// Plays each game sound once through the object's AudioSource; other scripts reach it through the
/// static _instance set in Awake.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;

    public AudioClip ballDrippleClip, ballHitOnRingClip, coinCollectedClip, crowdClip, ballInBasketClip, ballAirForceClip;

    void Awake()
    {
        _instance = this;
    }

    public void PlayBallDrippleClip()
    {
        GetComponent<AudioSource>().PlayOneShot(ballDrippleClip);
    }

    public void PlayBallHitOnRingClip()
    {
        GetComponent<AudioSource>().PlayOneShot(ballHitOnRingClip);
    }

    public void PlayCoinCollectedClip()
    {
        GetComponent<AudioSource>().PlayOneShot(coinCollectedClip);
    }

    public void PlayCrowdClip()
    {
        GetComponent<AudioSource>().PlayOneShot(crowdClip);
    }

    public void PlayBallInBasketClip()
    {
        GetComponent<AudioSource>().PlayOneShot(ballInBasketClip);
    }

    public void PlayBallAirForceClip()
    {
        GetComponent<AudioSource>().PlayOneShot(ballAirForceClip);
    }
}
