/*
 * Serializable data holding a position plus current and previous direction values, with no
 * behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class DecorationInfo
{
    public Vector3 position;

    public DIRECTION currentDirection;

    public DIRECTION lastDirection;
}
