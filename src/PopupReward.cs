/*
 * Reward popup created by MenuInterfaceManager. init shows the title, description and coin amount.
 * Validating adds the coins to the local wallet and then closes, while the close button closes
 * without adding them.
 */
using UnityEngine;
using System;

public class PopupReward : MonoBehaviour {
    [SerializeField] UILabel m_labelTitle;
    [SerializeField] UILabel m_labelDescription;
    [SerializeField] UILabel m_labelCoinAmount;
    
    private int mCoinAmount;
    
    private Action mOnPopupClosed;
    
    public void init(string iTitle, string iDescription, int iCoinAmount, Action onClosed) {
        mOnPopupClosed = onClosed;
        
        mCoinAmount = iCoinAmount;
        
        LabelUtility.SetText(m_labelTitle, iTitle, true);
        LabelUtility.SetText(m_labelCoinAmount, Localizer.Get("shop.coins.reward", mCoinAmount), true);
        m_labelDescription.text = iDescription;
    }
    
    private void onButtonValidateClicked() {
        GameManager.localPlayer.wallet.AddCoins(mCoinAmount);
        
        close();
    }
    
    private void close() {
        // The closed callback runs before the object is destroyed. It is called with no null
        // check, so init must have set it.
        mOnPopupClosed();
        GameObject.Destroy(gameObject);
    }
    
    private void onButtonCloseClicked() {
        close();
    }
}
