/*
 * Drives one row of the real-money coin-pack list: it shows the pack's localized name, description
 * and icon, and shows either the store price with a buy button or a loading spinner. The choice
 * depends on whether the product's StoreData has been filled in when initRow runs. Buying is
 * handed to the in-app manager passed in, and a popup reports whether the request was accepted.
 */
using UnityEngine;

public class MShopCoinRow : MonoBehaviour 
{
	[SerializeField]
	private UILabel 			m_labelName;
	[SerializeField]
	private UILabel				m_labelPrice;
	[SerializeField]
	private UILabel				m_labelDescription;
	[SerializeField]
	private UISprite			m_spriteCartouchePair;
	[SerializeField]
	private UISprite			m_spriteCartoucheImpair;
	[SerializeField]
	private UIImageButtonCustom m_buttonBuy;
	[SerializeField]
	private UIInstant[]			m_instantArray ;
	[SerializeField]
	private UISprite			m_spriteIcon ;
	[SerializeField]
	private UISprite			m_spriteSpinner;
	
    private CoinPackProduct m_productIdentifier;
    private int m_rankIndex;
    private brasatia.managers.inApp.InAppManager m_inAppProxy;
		
	/// <summary>
	/// initRow is the only place that switches from spinner to price, so a row built before
	/// StoreData arrives keeps spinning until initRow is called again.
	/// </summary>
	public void initRow(CoinPackProduct product, brasatia.managers.inApp.InAppManager inAppProxy)
   	{
		m_inAppProxy = inAppProxy;

        initElements(product);

		if(product.StoreData != null)
		{
			ObjectHelper.SetActive(m_spriteSpinner.gameObject, false) ;
			ObjectHelper.SetActive(m_labelPrice.gameObject, true) ;
			ObjectHelper.SetActive(m_buttonBuy.gameObject, true) ;

			// FormattedPrice is shown as is, already formatted by the store, not by the coin
			// format used in the other shop rows.
			m_labelPrice.text = product.StoreData.FormattedPrice;
		}
		else
		{
			ObjectHelper.SetActive(m_spriteSpinner.gameObject, true) ;
			ObjectHelper.SetActive(m_labelPrice.gameObject, false) ;
			ObjectHelper.SetActive(m_buttonBuy.gameObject, false) ;
		}
    }

	public void initRowCartouche(bool iIsPair)
	{
		ObjectHelper.SetActive(m_spriteCartouchePair.gameObject, iIsPair);
		ObjectHelper.SetActive(m_spriteCartoucheImpair.gameObject, !iIsPair);
	}

    /// <summary>
    /// The texts and icon are all derived from StoreProductId: the keys
    /// "shop.coins.&lt;id&gt;.title" and "shop.coins.&lt;id&gt;.description", and the sprite
    /// "icon_shop_coins_pack_&lt;id&gt;".
    /// </summary>
    private void initElements(CoinPackProduct iProductIdentifier)
    {
		m_productIdentifier = iProductIdentifier;
	
		m_labelName.text = Localizer.Get("shop.coins."+m_productIdentifier.StoreProductId+".title");
		m_labelDescription.text = Localizer.Get("shop.coins."+m_productIdentifier.StoreProductId+".description");
		m_spriteIcon.spriteName = "icon_shop_coins_pack_"+m_productIdentifier.StoreProductId;

		m_spriteIcon.MakePixelPerfect();
    }

	private void onBuyButtonClicked()
	{
		// Stops any coroutine running on this row before a new purchase request starts.
		StopAllCoroutines();
		// A true result only means the request was started; the row shows a processing popup, and
		// the outcome is handled elsewhere.
		if(m_inAppProxy.tryPurchase(m_productIdentifier))
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.processing"),-1f) ;
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.unauthorized"), MenuInterfaceManager.PopupButton.BUTTON_OK) ;
		}
	}
}
