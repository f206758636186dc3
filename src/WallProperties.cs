using UnityEngine;

public class WallProperties : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged PlayerBall are moved; other objects entering the trigger are
        // ignored.
        if (other.tag == "PlayerBall")
        {
            // Wraps the ball to the opposite wall's local x, keeping y and z; walls with other
            // names do nothing.
            if (name == "RightWall")
                other.transform.localPosition = new Vector3(-1.75f, other.transform.localPosition.y, other.transform.localPosition.z);
            else if (name == "LeftWall")
                other.transform.localPosition = new Vector3(1.75f, other.transform.localPosition.y, other.transform.localPosition.z);
        }
    }
}
