using UnityEngine;

/// <summary>
/// Has no logic; Start is empty.
/// </summary>
public class PlatformProperties : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
}
