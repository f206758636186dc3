using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws an averaged frame rate in a draggable window; the reading refreshes every "frequency"
/// seconds, not every frame.
/// </summary>
[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS : MonoBehaviour
{
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private GUIStyle style; // The style the text will be displayed at, based en defaultSkin.label.
	
	public Rect startRect = new Rect(10.0f, 10.0f, 75.0f, 50.0f); // The rect the window is initially displayed at.
	public bool updateColor = true; // Do you want the color to change if the FPS gets low
	public bool allowDrag = true; // Do you want to allow the dragging of the FPS window
	public float frequency = 0.5F; // The update frequency of the fps
	public int nbDecimal = 1; // How many decimal do you want to display
	private Color color = Color.white; // The color of the GUI, depending of the FPS ( R < 10, Y < 30, G >= 30 )
	private string sFPS = string.Empty;

	// Coroutine, updates the FPS. Called from Start()
	IEnumerator FPS()
	{
		// Infinite loop executed every "frequency" secondes.
		while ( true )
		{
			yield return new WaitForSeconds( frequency );
			// Update the FPS
			float fps = accum / frames;
			// The clamp keeps the format between "f0" and "f10"; nbDecimal 1 shows e.g. "59.8".
			sFPS = fps.ToString( "f" + Mathf.Clamp( nbDecimal, 0, 10 ) );
			// 30 and above is green, above 10 is yellow, 10 or below is red.
			color = ( fps >= 30 ) ? Color.green : ( ( fps > 10 ) ? Color.yellow : Color.red );
			
			// Cleared after each reading, so every interval averages only its own frames.
			accum = 0.0F;
			frames = 0;
		}
	}

	void Start()
	{
		StartCoroutine( FPS() );
	}

	void Update()
	{
		// Time.timeScale / Time.deltaTime is this frame's rate scaled by time scale; at scale 1
		// and deltaTime 0.02 it adds 50. FPS() divides the sum by the frame count.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
	}

	//Begin drawing the GUI
	void OnGUI()
	{
		//Create a new style, depending on the default label style.
		if ( style == null )
		{
			style = new GUIStyle( GUI.skin.label );
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.MiddleCenter;
			style.fontSize = 48;
		}

		GUI.color = updateColor ? color : Color.white;
		startRect = GUI.Window( 0, startRect, DoMyWindow, string.Empty );
	}

	void DoMyWindow( int windowID )
	{
		GUI.Label( new Rect( 0, 0, startRect.width, startRect.height ), sFPS, style );
		if ( allowDrag )
		{
			// The drag area covers the whole screen, so a drag anywhere inside the window moves
			// it.
			GUI.DragWindow( new Rect( 0, 0, Screen.width, Screen.height ) );
		}
	}
}
