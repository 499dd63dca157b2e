/// <summary>
/// Reward placements: GetCoin is 0 and LuckyWheel is 1.
/// </summary>
public enum RewardPlacement
{
	GetCoin,
	LuckyWheel
}
