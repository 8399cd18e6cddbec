/*
 * Shows a bundle offer in a popup. InitialWindow fills the name, the purchase-limit notice, the
 * price button for the product's currency, the box icon and one UIPresentContent entry per
 * contained product, and it keeps the confirm and cancel callbacks. Start plays the open
 * animation. Confirm or Cancel runs its callback and closes the window, and Escape closes it once
 * the animator is settled. Closing plays the out animation, waits for Idle, drops the window from
 * the shop panel's preview list and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static DataCenter;

public class UIPresentPreviewWindow : MonoBehaviour
{
    #region Editor Params

    [Header("Runtime Ref.")]
    public ProductData productData;
    [Header("Runtime Param.")]
    public Action userConfirmAciton;
    public Action userCancelAction;

    [Header("Editor Ref.")]
    public Animator windowAnimator;

    [Space(10)]
    public Text presentNameTextComponent;
    public GameObject presentInfoIconObj;
    public GameObject presentInfoObj;
    public Text presentInfoTextComponent;
    public Image presentIconImageComponent;

    [Space(10)]
    public GameObject goldPurchaseBtnObj;
    public GameObject emeraldPurchaseBtnObj;
    public GameObject cashPurchaseBtnObj;
    public Text goldPurchaseBtnTextComponent;
    public Text emeraldPurchaseBtnTextComponent;
    public Text cashPurchaseBtnTextComponent;

    [Space(10)]
    public RectTransform contentGridTransform;
    public UIPresentContent contentPrefab;

    #endregion
    #region Runtime Method

    /// <summary>
    /// _currencyType is only written to the cash button, and only for currency 3 or 4.
    /// </summary>
    public void InitialWindow(ProductData _ProductData, Action _UserConfirmAction, Action _UserCancelAction = null, string _currencyType = "")
    {
        productData = _ProductData;
        userConfirmAciton = _UserConfirmAction;
        userCancelAction = _UserCancelAction;

        // The limit icon and notice show only for a positive limit_number; the text is filled
        // either way.
        presentInfoIconObj.SetActive(productData.m_MainProduct.limit_number > 0);
        presentInfoObj.SetActive(productData.m_MainProduct.limit_number > 0);

        LanguageParser.GetCurrentFont(presentInfoTextComponent);
        presentInfoTextComponent.text = LanguageParser.GetText("LimitedPurchaseCount") + productData.m_MainProduct.limit_number;

        // Currency 1, 2, 3 or 4 activates exactly one price button; any other value hides all
        // three.
        goldPurchaseBtnObj.SetActive(productData.m_MainProduct.currency == 1);
        emeraldPurchaseBtnObj.SetActive(productData.m_MainProduct.currency == 2);
        cashPurchaseBtnObj.SetActive(productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4);
        LanguageParser.GetCurrentFont(goldPurchaseBtnTextComponent);
        // The int cast truncates the price, so 99.9 is shown as '99'.
        goldPurchaseBtnTextComponent.text = ((int)productData.m_MainProduct.price).ToString();
        LanguageParser.GetCurrentFont(emeraldPurchaseBtnTextComponent);
        emeraldPurchaseBtnTextComponent.text = ((int)productData.m_MainProduct.price).ToString();
        if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
        {
            LanguageParser.GetCurrentFont(cashPurchaseBtnTextComponent);
            cashPurchaseBtnTextComponent.text = _currencyType;
        }

        // The name key keeps the last three digits of product_sid: sid 12045 gives 'Product045'.
        string productName = "Product" + (productData.m_MainProduct.product_sid % 1000).ToString("000");
        LanguageParser.GetCurrentFont(presentNameTextComponent);
        presentNameTextComponent.text = LanguageParser.GetProductName(productName);

        string itemIcon = "UI/Box/Icon_" + IDConverter.GetStringID(productData.m_MainProduct.item_code);
        try
        {
            GameObject loadAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset(itemIcon) as GameObject;
            Image image = loadAsset.GetComponent<Image>();
            presentIconImageComponent.sprite = image.sprite;
        }
        catch (Exception)
        {

        }

        // SetParent keeps the world position, so each new entry's local position and scale are
        // reset to place it at the grid's origin at unit size.
        foreach (Packet.product belongProduct in productData.m_BelongProduct)
        {
            UIPresentContent presentWindow = Instantiate(contentPrefab);
            presentWindow.Initial(belongProduct);
            presentWindow.transform.SetParent(contentGridTransform);
            presentWindow.transform.localPosition = Vector3.zero;
            presentWindow.transform.localScale = Vector3.one;
        }
    }
    //-------------------------------------------------------------
    private void Start()
    {
        ShowWindow();
    }
    //-------------------------------------------------------------
    private void Update()
    {
        // Escape closes the window only once the current animation has played through and no
        // transition is running, so it cannot interrupt the open animation.
        if (IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() == true)
        {
            HideWindow();
        }
    }
    //-------------------------------------------------------------
    private void ShowWindow()
    {
        windowAnimator.SetBool("InOut", true);
    }
    //-------------------------------------------------------------
    private void HideWindow()
    {
        userConfirmAciton = null;
        userCancelAction = null;
        windowAnimator.SetBool("InOut", false);
        StartCoroutine(DestroyWindow());
    }
    //-------------------------------------------------------------
    private IEnumerator DestroyWindow()
    {
        // Destruction waits, polling each frame, until layer 0 reaches the Idle state.
        while (!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            yield return null;
        // Without a lobby the list step is skipped; the window is destroyed either way.
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.prePreviewWindowList.Contains(this))
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.prePreviewWindowList.Remove(this);
        }
        Destroy(gameObject);
    }
    //-------------------------------------------------------------
    public void Confirm()
    {
        // The callback runs before HideWindow because HideWindow clears it.
        if (userConfirmAciton != null)
        {
            userConfirmAciton();
        }
        HideWindow();
    }
    //-------------------------------------------------------------
    public void Cancel()
    {
        if (userCancelAction != null)
        {
            userCancelAction();
        }
        HideWindow();
    }
    //-------------------------------------------------------------
    public bool IsShowWindow()
    {
        if (windowAnimator.GetBool("InOut"))
        {
            return true;
        }
        return false;
    }
    //-------------------------------------------------------------
    public bool IsAnimatorStateReady()
    {
        // A normalizedTime above 1 means the state has played through at least once.
        if (windowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !windowAnimator.IsInTransition(0))
        {
            return true;
        }
        return false;
    }
    #endregion
}
