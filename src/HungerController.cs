/// <summary>
/// The player's hunger points: full after Init. Exhaustion from finished actions and from the time
/// that passes costs one point for every EXHAUSTION_PER_POINT; food gives points back.
/// </summary>
public class HungerController
{
    public const float MAX_HUNGER = 20f;

    public const float EXHAUSTION_PER_POINT = 20f;

    /// <summary>
    /// Exhaustion of one second, so an idle player loses a point a minute.
    /// </summary>
    public const float EXHAUSTION_PER_SECOND = EXHAUSTION_PER_POINT / 60f;

    public float hunger;

    public float exhaustion;

    public void Init()
    {
        hunger = MAX_HUNGER;
        exhaustion = 0f;
    }

    public void AddExhaustion(float amount)
    {
        exhaustion += amount;
        while (exhaustion >= EXHAUSTION_PER_POINT)
        {
            exhaustion -= EXHAUSTION_PER_POINT;
            hunger = hunger > 1f ? hunger - 1f : 0f;
        }
    }

    public void Eat(int points)
    {
        hunger = hunger + points < MAX_HUNGER ? hunger + points : MAX_HUNGER;
    }
}
