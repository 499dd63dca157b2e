/// <summary>
/// Serializable pair of an integer coin count and a float cost.
/// </summary>
[System.Serializable]
public struct CostValue
{
	public int coinCnt;

	public float cost;
}
