using System;

/// <summary>
/// One entry of MainGameManager's background list, set in the inspector. UIGameBackground.Init
/// reads nothing from it yet.
/// </summary>
[Serializable]
public class BackgroundInfo
{
}
