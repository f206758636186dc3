/*
 * Removes its GameObject durationForDestroyItself seconds after Start runs; zero destroys it at
 * the end of that frame.
 */
using UnityEngine;

public class DestroyItselfScript : MonoBehaviour
{
    public float durationForDestroyItself;

    void Start()
    {
        Destroy(gameObject, durationForDestroyItself);
    }
}
