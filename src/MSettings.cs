/*
 * Hidden toggle: an exact sequence of credits and settings clicks switches server maintenance mode
 * and shows a popup. _step counts progress through the sequence, and any out-of-order click resets
 * it to 0.
 */
using UnityEngine;

public class MSettings : MonoBehaviour
{
	//Members
	private int _step;
	
	private void onCreditsClicked()
	{
		// The full sequence is credits, settings, credits twice, settings twice, credits three
		// times, settings three times, then a thirteenth click on credits that toggles the mode.
		if ( _step == 12)
		{
			if (ServerRequest.IsModeMaintenanceEnabled)
			{
				ServerRequest.IsModeMaintenanceEnabled = false;
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup( "Maintenance mode deactivated", MenuInterfaceManager.PopupButton.BUTTON_OK );
			}
			else
			{
				ServerRequest.IsModeMaintenanceEnabled = true;
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup( "Maintenance mode activated", MenuInterfaceManager.PopupButton.BUTTON_OK );
			}

			_step = 0;
		}
		else if( _step == 0 ||
				 _step == 2 ||
				 _step == 3 ||
				 _step == 6 ||
				 _step == 7 ||
				 _step == 8 )
		{
			_step++;
		}
		else
		{
			_step = 0;
		}	
	}

	private void onSettingsClicked()
	{
		if ( _step == 1||
			 _step == 4|| 
			 _step == 5|| 
			 _step == 9|| 
			 _step == 10|| 
			 _step == 11)
		{
			_step++;
		}
		else
		{
			_step = 0;
		}
	}
}
