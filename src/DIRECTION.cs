/// <summary>
/// Heading of a road piece or decoration.
/// </summary>
public enum DIRECTION
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}
