/// <summary>
/// Vertical alignment choices, upper, middle and lower, numbered zero to two.
/// </summary>
public enum UIAlignment
{
    Upper,
    Middle,
    Lower,
}
