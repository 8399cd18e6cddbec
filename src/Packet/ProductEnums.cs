namespace Packet
{
	// The product's item_type and currency as the server sends them: the same values as ItemType and
	// ItemCurrency (the numeric id's category), so every panel compares against one set.
	public enum ProductItemType
	{
		MONSTER = ItemType.Monster,
		DICE = ItemType.Dice,
		ITEM = ItemType.Item,
		ORB = ItemType.Orb,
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
		GOLD = ItemCurrency.Gold,
		JEWEL = ItemCurrency.Emerald,
	};
}
