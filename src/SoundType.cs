/// <summary>
/// Separates background music from sound effects.
/// </summary>
public enum SoundType
{
	Bgm,
	SFX
}
