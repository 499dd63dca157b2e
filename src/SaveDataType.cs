/// <summary>
/// Kinds of saved data: user information or ad information.
/// </summary>
public enum SaveDataType
{
	UserInfo,
	AdInfo
}
