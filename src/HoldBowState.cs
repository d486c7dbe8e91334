using UnityEngine;

/// <summary>
/// Hand state for bows: a hold draws (the finger may aim meanwhile) and lifting it shoots an arrow
/// whose speed and damage grow with how far the bow was drawn. A tap acts like any other tool.
/// </summary>
public class HoldBowState : HoldToolWeaponState
{
    /// <summary>
    /// Arrow speed in blocks per second at a full draw.
    /// </summary>
    private const float ARROW_SPEED = 30f;

    private bool isDrawing;

    public override bool CanBeInterrupt()
    {
        return !isDrawing;
    }

    public override bool NeedReduceSpeed()
    {
        return isDrawing;
    }

    public override void OnInputTouchStayPre(Vector2 touchPos)
    {
    }

    public override void OnInputTouchStayStart(Vector2 touchPos)
    {
        isDrawing = true;
        handHolder.animationController.PlayDrawAnimation();
    }

    public override void OnInputTouchStay(Vector2 touchPos)
    {
    }

    public override void OnInputTouchStayEnd(Vector2 touchPos)
    {
        if (!isDrawing)
        {
            return;
        }
        float power = Mathf.Clamp01(handHolder.animationController.DrawAnimationTime);
        InterruptCurrentAction();
        handHolder.animationController.PlayFireAnimation();
        MonoInstance<ProjectileFactory>.instance.Create(
            ProjectileType.Arrow, handHolder.arrowSpawnPos.position, handHolder.arrowSpawnPos.rotation, Camera.main.transform.rotation,
            ARROW_SPEED * power, toolProperty.damage * power, Entity.CollideLayer.Animal, player.pos, 0);
        player.OnActionComplete(PlayerAction.Attack, 1f);
    }

    public override void InterruptCurrentAction()
    {
        base.InterruptCurrentAction();
        if (isDrawing)
        {
            isDrawing = false;
            handHolder.animationController.StopDrawAnimation();
        }
    }
}
