/*
 * Enable choice: do nothing (0), or enable then play (1).
 */
namespace AnimationOrTween
{
    public enum EnableCondition : int
    {
        DoNothing = 0,
        EnableThenPlay,
    }
}
