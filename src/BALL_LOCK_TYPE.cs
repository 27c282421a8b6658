/// <summary>
/// How a gacha ball is locked (no kinds are used yet).
/// </summary>
public enum BALL_LOCK_TYPE
{
}
