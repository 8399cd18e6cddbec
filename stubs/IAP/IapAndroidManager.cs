// Stands in for IapAndroidManager, the store (in-app billing) plug-in that IAPManager drives on Android.
// A plain stand-in for a billing service: it starts at once and knows the products it is asked about,
// but answers every purchase unpaid (failed, no receipt) unless a test's own call to PayForTest has
// set the next purchase paid; a paid purchase answers a signature and the order JSON naming the product.
using System;
using System.Collections;

public class IapAndroidManager
{
	private static int s_PaidPurchases;
	private static int s_OrderCount;

	/// <summary>For tests only: the next given number of purchases are paid.</summary>
	public static void PayForTest(int purchases = 1)
	{
		s_PaidPurchases = purchases;
	}

	public IEnumerator Initialize(Action<bool> iCompleteCallBack)
	{
		iCompleteCallBack(true);
		yield break;
	}

	public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
	{
		iCompleteCallBack(true);
	}

	public void GetProductCurrency(string productId, Action<bool, string, string, string> iGetCurrencyCallBack)
	{
		iGetCurrencyCallBack(true, "TWD", "0", "TWD");
	}

	public void BuyProduct(string iProductId, Action<bool, string, string> iBuyProductCallBack)
	{
		if (s_PaidPurchases <= 0)
		{
			iBuyProductCallBack(false, string.Empty, string.Empty);
			return;
		}
		s_PaidPurchases--;
		string order = "order-" + (++s_OrderCount);
		iBuyProductCallBack(true, "signature:" + order, "{\"orderId\":\"" + order + "\",\"productId\":\"" + iProductId + "\"}");
	}

	public void Remove()
	{
		s_PaidPurchases = 0;
	}
}
