/*
 * Unity component whose public object and vector fields are editable in the Inspector; its
 * per-frame Update does nothing.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour {
    public GameObject rotateAroundThisGameobject;
    public Vector3 vectorToRotateAround;

    void Update () {
    }
}
