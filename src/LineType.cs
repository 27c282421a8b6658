/// <summary>
/// Two kinds of line: a normal one or a bridge.
/// </summary>
public enum LineType
{
	NORMAL,
	BRIDGE
}
