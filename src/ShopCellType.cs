/// <summary>
/// Shop cell kinds: free coin, ad removal, and three coin tiers.
/// </summary>
public enum ShopCellType
{
	FreeCoin,
	AdRemove,
	Coin,
	ManyCoin,
	SoManyCoin
}
