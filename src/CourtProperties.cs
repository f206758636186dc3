/*
 * Briefly excites the crowd: every child of crowdParent gets its Animator's IsExcited flag set,
 * then cleared half a second later.
 */
using UnityEngine;

public class CourtProperties : MonoBehaviour
{
    public GameObject crowdParent;

    void Start()
    {
        
    }

    public void AnimateCrowdForExcitement()
    {
        // Each child must carry an Animator, or GetComponent returns null and SetBool throws.
        for(int i= 0; i < crowdParent.transform.childCount; i++)
        {
            crowdParent.transform.GetChild(i).GetComponent<Animator>().SetBool("IsExcited", true);
        }

        Invoke("TakeBackCrowdAnimationToIdle", 0.5f);
    }

    public void TakeBackCrowdAnimationToIdle()
    {
        for (int i = 0; i < crowdParent.transform.childCount; i++)
        {
            crowdParent.transform.GetChild(i).GetComponent<Animator>().SetBool("IsExcited", false);
        }
    }
}
