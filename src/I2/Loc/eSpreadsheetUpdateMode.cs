/*
 * How spreadsheet data is applied: None, Replace, Merge, or AddNewTerms.
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}
}
