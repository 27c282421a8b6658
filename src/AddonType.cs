/// <summary>
/// Effect index for EffectController.StartEffect; the values select its switch cases.
/// </summary>
public enum AddonType
{
    MILESTONE = 1,
    CONFETTI = 2,
    TUTORIAL = 3,
    COMBO = 4,
    PERCENT = 5
}
