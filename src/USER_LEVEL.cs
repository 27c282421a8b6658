/// <summary>
/// Player levels are 1-based.
/// </summary>
public enum USER_LEVEL
{
    LVL_1 = 1
}
