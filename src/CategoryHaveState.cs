/// <summary>
/// Three ownership states, from lacking the category, through lacking the collection, to having
/// all.
/// </summary>
public enum CategoryHaveState
{
	NoHaveCategory,
	NoHaveCollection,
	HaveAll
}
