/*
 * Selects stretching toward the top or toward the bottom.
 */
namespace PiecePuzzle.RenneVio.Helper
{
	public enum StretchType
	{
		TopStretch,
		BottomStretch
	}
}
