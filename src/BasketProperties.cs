/*
 * Manages one basket's coin and burning effect. GameController calls ShowACoin each time this
 * basket slides in, and reads the ring colors and net materials here to restyle it.
 */
using UnityEngine;

public class BasketProperties : MonoBehaviour
{
    public GameObject coinGameobject;
    public GameObject burningParticleGameobject;

    public bool isBasketLeftOne;

    public GameObject scoreColliderIn, scoreColliderOut;
    public GameObject mainRingGameobject, mainNetGameobject;

    public Color initialRingColor, burningRingColor;
    public Material burningNetMaterial, initialNetMaterial;

    void Start()
    {
        coinGameobject.SetActive(false);
        DisableBurningParticle();
    }

    public void ShowACoin()
    {
        coinGameobject.SetActive(true);

        // The integer Range excludes 3, giving 0, 1 or 2, so the coin is visible and collidable
        // one time in three; otherwise the object stays active but unseen and untouchable.
        int randValOfCoin = Random.Range(0, 3);

        if(randValOfCoin == 0)
        {
            coinGameobject.GetComponent<SpriteRenderer>().enabled = true;
            coinGameobject.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            coinGameobject.GetComponent<SpriteRenderer>().enabled = false;
            coinGameobject.GetComponent<BoxCollider>().enabled = false;
        }

        coinGameobject.transform.localPosition = new Vector3(0, Random.Range(1f, 2f), Random.Range(-0.2f, 0.2f));
    }

    public void TurnOnBurningParticle()
    {
        burningParticleGameobject.SetActive(true);
        // Cancelling first means a new trigger restarts the one-second timer, so an earlier timer
        // can't switch the particle off early.
        CancelInvoke("DisableBurningParticle");
        Invoke("DisableBurningParticle", 1f);
    }

    void DisableBurningParticle()
    {
        burningParticleGameobject.SetActive(false);
    }
}
