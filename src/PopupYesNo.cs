/*
 * Yes/no dialog. init loads the vanity atlas texture and stores the callbacks. A Yes or No click
 * runs its callback and then closes, and close calls the closed callback and unloads the atlas
 * before destroying the object.
 */
using UnityEngine;
using System;

public class PopupYesNo : MonoBehaviour
{
	[SerializeField] private UILabel m_labelTitle;
	[SerializeField] private UILabel m_labelDescription;
	
	private Action mOnYesClicked;
	private Action mOnNoClicked;
	private Action mOnClosed;
	
	public void init(string iTitle, string iDescription, Action iOnYesClicked, Action iOnNoClicked, Action iOnClosed) {
		ZaltevikTextureManager.Instance.vanityAtlas.loadTexture();
		
		mOnYesClicked = iOnYesClicked;
		mOnNoClicked = iOnNoClicked;
		mOnClosed = iOnClosed;
		
		LabelUtility.SetText(m_labelTitle, iTitle, true);
		m_labelDescription.text = iDescription;
	}
	
	private void onButtonYesClicked() {
		// If the callback is null, the click does nothing and the popup stays open.
		if(mOnYesClicked != null) {
			mOnYesClicked();
			close();
		}
	}
	
	private void onButtonNoClicked() {
		if(mOnNoClicked != null) {
			mOnNoClicked();
			close();
		}
	}
	
	private void close() {
		if(mOnClosed != null) {
			mOnClosed();
		}
		
		ZaltevikTextureManager.Instance.vanityAtlas.unloadTexture();
		
		GameObject.Destroy(gameObject);
	}
	
	void Update() {
		// Escape counts as No, so without a No callback it also leaves the popup open.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			onButtonNoClicked();
		}
	}
}
