/// <summary>
/// Three markers for a line: no head, its head, or its end.
/// </summary>
public enum LineHeadType
{
	NONE,
	HEAD,
	END
}
