/// <summary>
/// The player's hunger: full after Init; finished actions add exhaustion.
/// </summary>
public class HungerController
{
    public const float MAX_HUNGER = 20f;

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
    }
}
