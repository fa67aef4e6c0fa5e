/*
 * Enums for playback direction (Reverse -1, Toggle 0, Forward 1) and for when an object is enabled
 * or disabled.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay
    }
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward
    }
}
