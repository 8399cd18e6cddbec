namespace Packet
{
	public enum ProductItemType
	{
		MONSTER = 2,
		DICE = 3,
		ITEM = 4,
		ORB = 5,
	};

	public enum productConfig
	{
		PRODUCT_TYPE_CASH = 1,
		PRODUCT_TYPE_PACKAGE = 2,
		PRODUCT_TYPE_CHARACTER = 3,
		PRODUCT_TYPE_EMRCPURCHASE = 4,
		PRODUCT_TYPE_TELDATIA = 5,
		PRODUCT_TYPE_HOT = 6,
	};

	public enum ProductCurrencyType
	{
		GOLD = 1,
		JEWEL = 2,
	};
}
