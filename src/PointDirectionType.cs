/// <summary>
/// Four point directions: none, left, right, or a jump.
/// </summary>
public enum PointDirectionType
{
	NONE,
	LEFT,
	RIGHT,
	JUMP
}
