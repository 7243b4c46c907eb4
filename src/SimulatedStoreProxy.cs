/*
 * Fakes a store without any plugin. Requests and purchases run as coroutines on the supplied
 * MonoBehaviour and answer the listener after two seconds. The product list is a fixed catalogue,
 * and every purchase succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class SimulatedStoreProxy : InAppProxy
{
    private readonly MonoBehaviour m_coroutineRunner;

    private readonly InAppListener m_listener;

    public SimulatedStoreProxy(MonoBehaviour monoBehaviour, InAppListener listener)
    {
        m_coroutineRunner = monoBehaviour;
        m_listener = listener;
    }

    public void loadIAPCoinList(string[] productIdentifiers)
    {
        // The requested identifiers are ignored, and the fixed catalogue below is always returned.
        // The coroutine stops if the runner object is destroyed or deactivated.
        m_coroutineRunner.StartCoroutine(getProductList());
    }

    public void enable()
    {
    }

    public void disable()
    {
    }

    public bool tryPurchase(string productidentifier)
    {
        m_coroutineRunner.StartCoroutine(purchaseSuccessful(productidentifier));
        return true;
    }

    private IEnumerator purchaseSuccessful(string productidentifier)
    {
        yield return new WaitForSeconds(2f);
        // Reports the identifier as both title and id, at price 0 with "$" as the currency, and
        // not as a restore.
        m_listener.purchaseSuccessful(new StoreProductInfo(productidentifier, 0f, "0", productidentifier, "$"), false);
    }

    public void markConsummed(string productIdentifier)
    {
    }

    public bool restorePurchasedProducts()
    {
        return false;
    }

    public bool hasAutomaticRestore()
    {
        return true;
    }

    private IEnumerator getProductList()
    {
        yield return new WaitForSeconds(2f);
        float random = UnityEngine.Random.Range(0f, 1f);
        // Random.Range over floats includes both ends, so about one request in ten fails with the
        // localized error.
        if (random <= 0.1f)
        {
            m_listener.onErrorLoadingCoinList(Localizer.Get("shop.coins.loadingProducts.fail"));
        }
        else
        {
            var productList = new List<StoreProductInfo>();
            productList.Add(new StoreProductInfo("Double coins!", 2.99f, "double_coins"));
            productList.Add(new StoreProductInfo("Buy 15 000 coins!", 0.99f, "buy_10000_coins"));
            productList.Add(new StoreProductInfo("Buy 40 000 coins!", 1.99f, "buy_25000_coins"));
            productList.Add(new StoreProductInfo("Buy 130 000 coins!", 4.99f, "buy_60000_coins"));
            productList.Add(new StoreProductInfo("Buy 300 000 coins!", 9.99f, "buy_220000_coins"));
            productList.Add(new StoreProductInfo("Buy 750 000 coins!", 19.99f, "buy_650000_coins"));
            productList.Add(new StoreProductInfo("Buy 2 500 000 coins!", 49.99f, "buy_2500000_coins"));
            m_listener.productListReceived(productList);
        }
    }
}
