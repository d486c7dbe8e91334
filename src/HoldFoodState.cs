using UnityEngine;

/// <summary>
/// Hand state for food: a hold eats. Each time the eat animation has run once, one item is used up
/// and its hunger points go back to the player; eating goes on while food is left and the finger
/// stays down.
/// </summary>
public class HoldFoodState : HandState
{
    protected ItemFoodProperty foodProperty;

    private bool isEating;

    protected override void SetProperty(ItemCommonProperty property)
    {
        foodProperty = property as ItemFoodProperty;
    }

    public override bool NeedReduceSpeed()
    {
        return isEating;
    }

    public override void OnInputTouchStayPre(Vector2 touchPos)
    {
    }

    public override void OnInputTouchStayStart(Vector2 touchPos)
    {
        isEating = true;
        handHolder.animationController.PlayEatAnimation();
    }

    public override void OnInputTouchStay(Vector2 touchPos)
    {
        if (!isEating || handHolder.animationController.EatAnimationTime < 1f)
        {
            return;
        }
        player.hungerController.Eat(foodProperty.hunger);
        player.OnActionComplete(PlayerAction.Recovery, 1f);
        handHolder.animationController.StopEatAnimation();
        isEating = false;
        // The last one empties the hand, which interrupts this state.
        handHolder.RemoveCurrentHoldItem(false);
        if (handHolder.handState == this)
        {
            OnInputTouchStayStart(touchPos);
        }
    }

    public override void OnInputTouchStayEnd(Vector2 touchPos)
    {
        InterruptCurrentAction();
    }

    public override void InterruptCurrentAction()
    {
        base.InterruptCurrentAction();
        if (isEating)
        {
            isEating = false;
            handHolder.animationController.StopEatAnimation();
        }
    }
}
