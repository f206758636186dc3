/*
 * Makes the ball shop scroll snap to items. Every frame, each item shrinks with its horizontal
 * distance from a center marker, and the nearest item is tracked while the mouse button is held.
 * On release, the content tweens so that item sits at the center, and ScoreManager checks whether
 * that ball is unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DragSnapperBallPurchaseMenu : MonoBehaviour
{
    public GameObject centerPointReferenceGameObject;
    public ScrollRect ballPurchaseScrollRect;
    public float scaleValueForDivision;

    /// <summary>
    /// Target content x for each item; Start appends to it, so it must begin empty for entry i to
    /// match child i.
    /// </summary>
    public List<float> scrollContentPositionForEachItemInCenter;//This needs to be calculated for each item

    List<float> xPosOfAllContentItems = new List<float>();

    float incrementInXpos;

    float minVal;
    public int index;

    void Start()
    {
        for(int i = 0; i < ballPurchaseScrollRect.content.childCount; i++)
        {
            xPosOfAllContentItems.Add(Mathf.Abs(ballPurchaseScrollRect.content.GetChild(i).transform.position.x - centerPointReferenceGameObject.transform.position.x));
            scrollContentPositionForEachItemInCenter.Add(incrementInXpos);//Make sure that the width of the canvas matches the width of the screen
            // Slots are 350 apart: item 0 centers at x 0, item 1 at -350, item 2 at -700.
            incrementInXpos -= 350f;
        }
    }

    void Update()
    {
        for (int i = 0; i < ballPurchaseScrollRect.content.childCount; i++)
        {
            xPosOfAllContentItems[i] = Mathf.Abs(ballPurchaseScrollRect.content.GetChild(i).transform.position.x - centerPointReferenceGameObject.transform.position.x);

            // Scale is 1 minus distance over half the screen height (integer division); on a
            // 1920-high screen, an item 240 away gets 0.75, one 960 away gets 0, and farther gives
            // a negative scale.
            ballPurchaseScrollRect.content.GetChild(i).transform.localScale = new Vector3(1 - Mathf.Abs(xPosOfAllContentItems[i] / (Screen.height / 2)), 1 - Mathf.Abs(xPosOfAllContentItems[i] / (Screen.height / 2)), ballPurchaseScrollRect.content.GetChild(i).transform.localScale.z);
        }


        if (Input.GetMouseButton(0))
        {
            // Min throws on an empty list, so the content needs a child; IndexOf picks the first
            // item on a tie.
            minVal = xPosOfAllContentItems.Min();
            index = xPosOfAllContentItems.IndexOf(minVal);
        }

        if (Input.GetMouseButtonUp(0))
        {
            TweenScrollContentToCenterOfItemAtCenter();
            ScoreManager._instance.CheckIfBallAtCenterIsUnlocked(index);
        }
    }

    void TweenScrollContentToCenterOfItemAtCenter()
    {
        // Tweens over 0.2 s from the current content x to the chosen slot, passing each step to
        // UpdateScrollContentPosition, which changes only x.
        iTween.ValueTo(gameObject, iTween.Hash("from", ballPurchaseScrollRect.content.transform.localPosition.x, "to", scrollContentPositionForEachItemInCenter[index], "time", 0.2f,
           "onupdatetarget", gameObject, "onupdate", "UpdateScrollContentPosition", "easetype", iTween.EaseType.easeInOutSine));
    }

    void UpdateScrollContentPosition(float newValue)
    {
        ballPurchaseScrollRect.content.transform.localPosition = new Vector3(newValue, ballPurchaseScrollRect.content.transform.localPosition.y, ballPurchaseScrollRect.content.transform.localPosition.z);
    }
}
