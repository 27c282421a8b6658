/// <summary>
/// Two kinds of point: a normal one or a milestone.
/// </summary>
public enum PointType
{
	NORMAL,
	MILESTONE
}
