/*
 * Switches the store between three views: loading text, item list and reinitiate text. Each method
 * turns the other views off. Start begins in the loading view by calling InitiateMarket.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorePanel : MonoBehaviour
{
    public UILabel loadingText;
    public UILabel reinitiateText;
    public GameObject storeItemHolder;
    public List<StoreItem> storeItems;

    public void ShowStore()
    {
        NGUITools.SetActive(loadingText.gameObject, false);
        // ShowStore does not touch reinitiateText; after ShowLoading, which InitiateMarket calls,
        // that text is already hidden. It also plays GameUiController's diamond sound.
        NGUITools.SetActive(storeItemHolder, true);

        GameSystem.instance.PlaySystemSound(GameUiController.instance.diamondCollectedSound, false);
    }

    public void ShowMarketReinitiate()
    {
        NGUITools.SetActive(reinitiateText.gameObject, true);
        NGUITools.SetActive(loadingText.gameObject, false);
        NGUITools.SetActive(storeItemHolder, false);
    }

    public void ShowLoading()
    {
        NGUITools.SetActive(reinitiateText.gameObject, false);
        NGUITools.SetActive(loadingText.gameObject, true);
        NGUITools.SetActive(storeItemHolder, false);
    }

    void Start()
    {
        InitiateMarket();
    }


    /// <summary>
    /// Switches to the loading state and asks the store for the items; its answer shows the store
    /// or the reinitiate text.
    /// </summary>
    public void InitiateMarket()
    {
        ShowLoading();
        Debug.LogWarning("Initiating market...");
        MarketUiController.instance.payments.Initialize(storeItems);
    }
}
