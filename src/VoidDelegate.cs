/// <summary>
/// Parameterless callback with no return value.
/// </summary>
public delegate void VoidDelegate();
