/*
 * Tweens the main camera's size and this object's x with iTween in hundredths, each over 0.5 s
 * with the inspector's ease type; the update callbacks divide by 100 to write the real value.
 */
using UnityEngine;

public class GameObjectsSideMovementScript : MonoBehaviour
{
    public static GameObjectsSideMovementScript _instance;
    public iTween.EaseType easeType;
    void Awake()
    {
        _instance = this;
    }

    public void ZoomOutCamera()
    {
        // Adds 3 to the current size, so 5 grows to 8; a call made mid-tween starts from the size
        // at that moment.
        iTween.ValueTo(gameObject, iTween.Hash("from", Camera.main.orthographicSize * 100, "to", (Camera.main.orthographicSize * 100) + 300, "time", 0.5f,
            "onupdatetarget", gameObject, "onupdate", "UpdateCameraZoom", "easetype", easeType));
    }

    void UpdateCameraZoom(float newValue)
    {
        Camera.main.orthographicSize = newValue / 100;
    }

    public void NextPlacementOfCameraForFirstTime()
    {
        // The first shift is 3.5 to the left; later ones use NextPlacementOfCamera's full 7, both
        // measured from the x at call time.
        iTween.ValueTo(gameObject, iTween.Hash("from", transform.localPosition.x * 100, "to", (transform.localPosition.x- 3.5f) * 100, "time", 0.5f,
            "onupdatetarget", gameObject, "onupdate", "UpdateNextPositionOfCamera",  "easetype", easeType));
    }

    public void NextPlacementOfCamera()
    {
        Debug.Log("Moving Gameobjects To Next Platform available...");
        iTween.ValueTo(gameObject, iTween.Hash("from", transform.localPosition.x * 100, "to", (transform.localPosition.x - 7f) * 100, "time", 0.5f,
            "onupdatetarget", gameObject, "onupdate", "UpdateNextPositionOfCamera", "easetype", easeType));
    }

    void UpdateNextPositionOfCamera(float newValue)
    {
        transform.localPosition = new Vector3(newValue/100f, transform.localPosition.y, transform.localPosition.z);
    }
}
