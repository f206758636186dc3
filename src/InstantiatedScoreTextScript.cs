/*
 * Shows "+" and the ScoreManager multiplier on this object's TextMesh, then floats the object one
 * unit up with a one-second sine ease and destroys it when that second ends.
 */
using UnityEngine;

public class InstantiatedScoreTextScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		GetComponent<TextMesh> ().text = "+" + ScoreManager._instance.multiplier.ToString ();
		Destroy (gameObject, 1);

		iTween.ValueTo (gameObject, iTween.Hash ("from", transform.localPosition.y, 
		                                         "to", transform.localPosition.y + 1, 
		                                         "time", 1.0f, 
		                                         "onupdatetarget", gameObject, 
		                                         "onupdate", "UpdatePositionOfThisGameobject", 
		                                         "easetype", iTween.EaseType.easeInOutSine));
	}

	/// <summary>
	/// iTween calls this by name on every step with the tweened y value; x and z are read back each
	/// time, so only the height changes.
	/// </summary>
	void UpdatePositionOfThisGameobject (float newValue)
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, newValue, transform.localPosition.z);
	}
}
