/*
 * Spins two clock hands about z, the second four times as fast, and resets both to zero whenever
 * the object is enabled.
 */
using UnityEngine;

public class ClockRevolvingScript : MonoBehaviour
{
    public GameObject pin1;
    public GameObject pin2;

    public float speedOfMovement;

    void OnEnable()
    {
        ResetPositions();
    }

    void Update()
    {
        // The angle drops by speedOfMovement degrees per frame, not per second; speed 1 turns pin1
        // 1° and pin2 4° each frame.
        pin1.transform.localEulerAngles = new Vector3(0, 0, pin1.transform.localEulerAngles.z - speedOfMovement);
        pin2.transform.localEulerAngles = new Vector3(0, 0, pin2.transform.localEulerAngles.z - (speedOfMovement*4f));
    }

    public void ResetPositions()
    {
        pin1.transform.localEulerAngles = new Vector3(0, 0, 0);
        pin2.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
}
