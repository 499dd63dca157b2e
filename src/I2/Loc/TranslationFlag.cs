/*
 * Byte-sized translation flags with values 1 and 2, leaving 0 unnamed.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		Normal = 1,
		AutoTranslated = 2
	}
}
