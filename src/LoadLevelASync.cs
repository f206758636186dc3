using UnityEngine;

public class LoadLevelASync : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		StartLoadingMainLevel ();
	}

	void StartLoadingMainLevel ()
	{
		// Which scene build index 1 is depends on the build settings order.
		Application.LoadLevelAsync (1);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
