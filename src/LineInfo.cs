/*
 * Serializable data holding a line type, 2D start and end points, and head type.
 */
using System;
using UnityEngine;

[Serializable]
public class LineInfo
{
    public LineType type;

    public Vector2 startPoint;

    public Vector2 endPoint;

    public LineHeadType headType;
}
