/// <summary>
/// Callback that takes a single int index and returns nothing.
/// </summary>
public delegate void RvoidIintDel(int idx);
