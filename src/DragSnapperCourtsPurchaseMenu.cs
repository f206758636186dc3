/*
 * Same snapping as the ball shop but for courts, with 462-unit slots and no unlock check on
 * release: items scale down with distance from the center marker, the closest is tracked while the
 * button is held, and release tweens the content to center it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class DragSnapperCourtsPurchaseMenu : MonoBehaviour
{
    public GameObject centerPointReferenceGameObject;
    public ScrollRect courtsPurchaseScrollRect;
    public float scaleValueForDivision;

    /// <summary>
    /// Start appends one slot per child, so this must begin empty for entry i to match child i.
    /// </summary>
    public List<float> scrollContentPositionForEachItemInCenter;//This needs to be calculated for each item

    List<float> xPosOfAllContentItems = new List<float>();

    float incrementInXpos;

    float minVal;
    public int index;
    void Start()
    {
        for (int i = 0; i < courtsPurchaseScrollRect.content.childCount; i++)
        {
            xPosOfAllContentItems.Add(Mathf.Abs(courtsPurchaseScrollRect.content.GetChild(i).transform.position.x - centerPointReferenceGameObject.transform.position.x));
            scrollContentPositionForEachItemInCenter.Add(incrementInXpos);//Make sure that the width of the canvas matches the width of the screen
            // Item i is centered at x = -462 × i, for example item 2 at -924.
            incrementInXpos -= 462f;
        }
    }

    void Update()
    {
        for (int i = 0; i < courtsPurchaseScrollRect.content.childCount; i++)
        {
            xPosOfAllContentItems[i] = Mathf.Abs(courtsPurchaseScrollRect.content.GetChild(i).transform.position.x - centerPointReferenceGameObject.transform.position.x);

            // With Screen.height 1920 the divisor is 960, so an item 480 away scales to 0.5 and
            // one past 960 gets a negative scale.
            courtsPurchaseScrollRect.content.GetChild(i).transform.localScale = new Vector3(1 - Mathf.Abs(xPosOfAllContentItems[i] / (Screen.height / 2)), 1 - Mathf.Abs(xPosOfAllContentItems[i] / (Screen.height / 2)), courtsPurchaseScrollRect.content.GetChild(i).transform.localScale.z);
        }


        if (Input.GetMouseButton(0))
        {
            minVal = xPosOfAllContentItems.Min();
            // IndexOf returns the first match on ties; Min needs at least one child or it throws.
            index = xPosOfAllContentItems.IndexOf(minVal);
        }

        if (Input.GetMouseButtonUp(0))
        {
            TweenScrollContentToCenterOfItemAtCenter();
        }
    }

    void TweenScrollContentToCenterOfItemAtCenter()
    {
        // Tweens over 0.2 s from the current content x to the chosen slot, writing only x through
        // UpdateScrollContentPosition.
        iTween.ValueTo(gameObject, iTween.Hash("from", courtsPurchaseScrollRect.content.transform.localPosition.x, "to", scrollContentPositionForEachItemInCenter[index], "time", 0.2f,
           "onupdatetarget", gameObject, "onupdate", "UpdateScrollContentPosition", "easetype", iTween.EaseType.easeInOutSine));
    }

    void UpdateScrollContentPosition(float newValue)
    {
        courtsPurchaseScrollRect.content.transform.localPosition = new Vector3(newValue, courtsPurchaseScrollRect.content.transform.localPosition.y, courtsPurchaseScrollRect.content.transform.localPosition.z);
    }
}
