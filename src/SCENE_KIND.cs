/// <summary>
/// Scene identifiers with explicit values 0 to 4, so reordering the members keeps their numbers.
/// </summary>
[System.Serializable]
public enum SCENE_KIND
{
	SPLASH = 0,
	STAGE = 1,
	LEVEL = 2,
	INGAME = 3,
	WORLDMAP = 4
}
