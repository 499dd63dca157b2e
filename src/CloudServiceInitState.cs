/// <summary>
/// Cloud service initialization outcome; None is the default value 0, ahead of Success and Fail.
/// </summary>
public enum CloudServiceInitState
{
	None,
	Success,
	Fail
}
