using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour
{
    #region Initialize
#if UNITY_ANDROID
    IapAndroidManager iapSdk = new IapAndroidManager();
#endif

    public void Initialize(Action<bool> iCompleteCallBack)
    {
#if UNITY_ANDROID
        StartCoroutine(iapSdk.Initialize((bool iResult) =>
        {
            iCompleteCallBack(iResult);
        }));
#elif UNITY_IPHONE
        IAP.instantiate();
#endif
    }
    #endregion

    #region GetAllProductList
    public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
    {
#if UNITY_ANDROID
        iapSdk.GetAllProductList(productIds, iCompleteCallBack);
#elif UNITY_IPHONE
        var iReturnData = IAP.setAllProduct(productIds);
        iCompleteCallBack(true);
#endif
    }
    #endregion

    #region BuyProduct
    public void BuyProduct(string iProductId, Action<bool, string , string> iBuyProductCallBack)
    {
#if UNITY_ANDROID
        iapSdk.BuyProduct(iProductId, iBuyProductCallBack);
#elif UNITY_IPHONE
        IAP.buyProduct(iProductId);
#endif
    }
    #endregion

    #region GetProductCurrency
    public void GetProductCurrency(string productId, Action<bool, string, string, string> iGetCurrencyCallBack)
    {
#if UNITY_ANDROID
        iapSdk.GetProductCurrency(productId, iGetCurrencyCallBack);
#elif UNITY_IPHONE
        iGetCurrencyCallBack(true, "TWD", "80", "iOS");
#endif
    }
    #endregion

    public void Remove()
    {
#if UNITY_ANDROID
        iapSdk.Remove();
#elif UNITY_IPHONE
        IAP.remove();
#endif
    }
}
