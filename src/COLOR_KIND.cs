/// <summary>
/// Five color categories: two button kinds, two text kinds, and the play button.
/// </summary>
public enum COLOR_KIND
{
	BTN_1,
	BTN_2,
	TEXT,
	PLAY_BTN,
	TEXT_2
}
