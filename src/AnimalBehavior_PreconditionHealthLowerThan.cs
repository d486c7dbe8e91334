/*
 * Precondition that holds while the entity's health is below the threshold given to the
 * constructor; null input fails it.
 */
using BehaviorTree;

public class AnimalBehavior_PreconditionHealthLowerThan : BevNodePrecondition
{
    private float targetHealth;

    public AnimalBehavior_PreconditionHealthLowerThan(float minHealth)
    {
        targetHealth = minHealth;
    }

    public bool ExternalCondition(object _oi_Input)
    {
        BevInputData _o_EvalInput = (BevInputData)_oi_Input;
        if (_o_EvalInput == null)
            return false;

        EntityLiving entity = _o_EvalInput.entity;

        // Strict comparison, so health equal to the threshold fails.
        return entity.GetHealth() < targetHealth;
    }
}
