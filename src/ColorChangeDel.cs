/// <summary>
/// Callback for a color change at an index; time defaults to 0 and isLocked to false.
/// </summary>
public delegate void ColorChangeDel(int idx, float time = 0f, bool isLocked = false);
