/*
 * Plural categories from Zero through Plural, numbered 0 to 5 in order.
 */
namespace I2.Loc
{
	public enum ePluralType
	{
		Zero,
		One,
		Two,
		Few,
		Many,
		Plural
	}
}
