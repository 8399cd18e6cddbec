/// <summary>
/// Item kinds with their codes, plus currencies and sale states; ProductType and UserItemType take
/// their values from ItemType, so a cast keeps the number.
/// </summary>
public enum ItemType
{
	Character = 1,
	Monster = 2,
	Dice = 3,
	Item = 4,
	Orb = 5,
	Gold = 6,
	Emerald = 7,
	OtherProduct = 13,
	GiftContent = 14,
	Box = 16,
};

public enum ItemCurrency
{
	Gold = 1,
	Emerald = 2,
	CashTWD = 3,
	CashUSD = 4,
};

public enum ItemStatusType
{
	NotForSale = 0,
	OnSale = 1,
	LimtedTimeOnSale = 2,
	NewProduct = 3,
	SpecialSale = 4,
};

// A bundle line's item_type: the ItemType values ("Crystal" is the emerald).
public enum ProductType
{
	Dice = ItemType.Dice,
	Item = ItemType.Item,
	Orb = ItemType.Orb,
	Gold = ItemType.Gold,
	Crystal = ItemType.Emerald,
	OtherProduct = ItemType.OtherProduct,
};

/// <summary>
/// Subset of ItemType: Dice, Item and Orb only.
/// </summary>
public enum UserItemType
{
	Dice = ItemType.Dice,
	Item = ItemType.Item,
	Orb = ItemType.Orb,
};
