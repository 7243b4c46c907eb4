/*
 * Draws a test panel whose buttons set two static values for other code to read: the chosen
 * interpolation mode, and a value of 0, 0.25, 0.5, 0.75 or 1. Awake sets UseCameraTest to true, so
 * the flag is only on once a CameraGUI has been awakened, and nothing here turns it off again.
 */
using UnityEngine;

public class CameraGUI : MonoBehaviour {

	public static bool UseCameraTest = false;
	
	public enum Interpo
	{
		HERMITE,
		SINERP,
		COSERP,
		BERP,
		SMOOTHSTEP,
		LERP,
		CLERP
	};
	public static Interpo Interpolator = Interpo.HERMITE;
	public static float theValue = 1.0f;
	
	// Use this for initialization
	void Awake () {
		UseCameraTest = true;
	}
	
	/// <summary>
	/// A button returns true only on the event it is clicked, so each static keeps the value of the
	/// last button pressed.
	/// </summary>
	void OnGUI()
	{
		if( GUI.Button (new Rect(0, 250, 100, 50), "HERMITE") )
		{
			Interpolator = Interpo.HERMITE;
		}
		
		if( GUI.Button (new Rect(100, 250, 100, 50), "SINERP") )
		{
			Interpolator = Interpo.SINERP;
		}
		
		if( GUI.Button (new Rect(200, 250, 100, 50), "COSERP") )
		{
			Interpolator = Interpo.COSERP;
		}

		if( GUI.Button (new Rect(300, 250, 100, 50), "BERP") )
		{
			Interpolator = Interpo.BERP;
		}
			
		if( GUI.Button (new Rect(400, 250, 100, 50), "SMOOTHSTEP") )
		{
			Interpolator = Interpo.SMOOTHSTEP;
		}

		if( GUI.Button (new Rect(500, 250, 100, 50), "LERP") )
		{
			Interpolator = Interpo.LERP;
		}	

		if( GUI.Button (new Rect(600, 250, 100, 50), "CLERP") )
		{
			Interpolator = Interpo.CLERP;
		}
		
		if( GUI.Button (new Rect(0, 300, 100, 50), "0.0f") )
		{
			theValue = 0.0f;
		}
		if( GUI.Button (new Rect(0, 350, 100, 50), "0.25f") )
		{
			theValue = 0.25f;
		}
		if( GUI.Button (new Rect(0, 400, 100, 50), "0.5f") )
		{
			theValue = 0.5f;
		}
		if( GUI.Button (new Rect(0, 450, 100, 50), "0.75f") )
		{
			theValue = 0.75f;
		}
		if( GUI.Button (new Rect(0, 500, 100, 50), "1.0f") )
		{
			theValue = 1.0f;
		}
	}
}
