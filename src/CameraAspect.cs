/*
 * Each frame, fits the orthographic size to the screen's aspect: 640 wide on a 1080×1920 screen
 * gives a height of 1138 pixels and a size of 1138 / 31.19 / 2 ≈ 18.24.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{

    public static CameraAspect _instance;

    public int targetWidth = 640;
    public float pixelsToUnits = 31.19f;


    void Update()
    {
        _instance = this;
        int height = Mathf.RoundToInt((float)targetWidth / Screen.width * Screen.height);
        GetComponent<Camera>().orthographicSize = (height / pixelsToUnits) / 2f;
    }

    /// <summary>
    /// Empty receiver for the oncomplete message named by GameController.TweenCamera's shake.
    /// </summary>
    public void CompletionOfShakePosition()
    {
        
    }
}
