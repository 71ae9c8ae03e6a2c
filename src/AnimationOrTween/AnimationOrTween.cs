/*
 * Signed enums in which -1 means the reverse way, 0 neither, and 1 forward; EnableCondition is a
 * plain two-way choice.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle,
        Forward,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }
}
