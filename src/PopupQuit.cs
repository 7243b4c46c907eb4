/*
 * Quit confirmation popup: confirming exits the application, while closing or pressing Escape runs
 * the callback given to init and destroys the popup.
 */
using UnityEngine;

public class PopupQuit: MonoBehaviour
{
	public static bool	IsDisplayed							= false;
	
	// -----------------------//
	// Attributes		 PRIVATE/INTERNE------//
	// -----------------------//
	private System.Action	mOnPopupClosed						= null;
	
	// -----------------------//
	// Frameworks		     /------//
	// -----------------------//
	
	public void init(System.Action onClosed)
	{
		mOnPopupClosed = onClosed;
	}
	
	// -----------------------//
	// Callbacks		     /------//
	// -----------------------//			
	void onButtonValidateClicked()
	{
		Application.Quit();
	}
	
	void onButtonCloseClicked()
	{
		// init must have supplied a callback before this runs, since it is invoked without a
		// check.
		mOnPopupClosed();
		Destroy(gameObject);
	}
	
	// -----------------------//
	// Cycle de vie	         /------//
	// -----------------------//
	void OnEnable ()
	{
		// IsDisplayed and the atlas load follow the enabled state; Destroy leads to OnDisable,
		// which unloads the atlas.
		IsDisplayed = true;
		ZaltevikTextureManager.Instance.vanityAtlas.loadTexture();
	}
	
	void OnDisable ()
	{
		IsDisplayed = false;
		ZaltevikTextureManager.Instance.vanityAtlas.unloadTexture();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			onButtonCloseClicked();
		}
	}
}
