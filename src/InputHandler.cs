using UnityEngine;

/// <summary>
/// Reads the touches each frame and hands them on. A finger that lands in the move area walks the
/// player toward where it is dragged. Any other finger turns the camera once dragged, taps the held
/// item (HandState.OnInputClick) when lifted soon, or holds it when kept down: OnInputTouchStayPre
/// until holdTime, then OnInputTouchStayStart, OnInputTouchStay each frame and OnInputTouchStayEnd.
/// The jump button jumps, and keeps hopping while it is held. The tutorial switches parts off with
/// the is* flags.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public EntityPlayer player;

    public bool isRotatable = true;

    public bool isMovable = true;

    public bool isInteractable = true;

    public bool isDiggable = true;

    /// <summary>
    /// The move area in fractions of the screen, from the bottom left corner.
    /// </summary>
    public Rect moveArea = new Rect(0f, 0f, 0.3f, 0.5f);

    /// <summary>
    /// Pixels from where the finger landed in the move area that give full walking speed.
    /// </summary>
    public float moveRadius = 60f;

    /// <summary>
    /// Degrees the camera turns for each pixel of drag.
    /// </summary>
    public float rotateSpeed = 0.3f;

    /// <summary>
    /// Seconds a finger stays down before a tap becomes a hold.
    /// </summary>
    public float holdTime = 0.3f;

    /// <summary>
    /// Pixels a finger may wander and still tap or hold.
    /// </summary>
    public float dragThreshold = 10f;

    private int moveFinger = -1;

    private Vector2 moveStart;

    private int lookFinger = -1;

    private Vector2 lookStart;

    private Vector2 lookLast;

    private float lookTime;

    private bool isDragging;

    private bool isHolding;

    private bool isJumpPressed;

    private void Update()
    {
        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded || player.IsDead)
        {
            return;
        }
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Vector2 onScreen = new Vector2(touch.position.x / Screen.width, touch.position.y / Screen.height);
                if (moveFinger < 0 && moveArea.Contains(onScreen))
                {
                    moveFinger = touch.fingerId;
                    moveStart = touch.position;
                }
                else if (lookFinger < 0)
                {
                    lookFinger = touch.fingerId;
                    lookStart = lookLast = touch.position;
                    lookTime = 0f;
                    isDragging = isHolding = false;
                }
            }
            else if (touch.fingerId == moveFinger)
            {
                Walk(touch);
            }
            else if (touch.fingerId == lookFinger)
            {
                Look(touch, player.handHolder.handState);
            }
        }
        if (isJumpPressed && (player.isGrounded || player.isInWater))
        {
            player.Jump();
        }
    }

    private void Walk(Touch touch)
    {
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            moveFinger = -1;
            player.StopMove();
            return;
        }
        Vector2 move = (touch.position - moveStart) / moveRadius;
        if (isMovable)
        {
            player.Move(move.magnitude > 1f ? move.normalized : move);
        }
    }

    private void Look(Touch touch, HandState hand)
    {
        lookTime += Time.deltaTime;
        bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
        // A drag turns the camera; a hold that cannot be interrupted (a drawn bow) goes on while
        // the finger aims.
        if (!isDragging && (touch.position - lookStart).magnitude > dragThreshold && (!isHolding || hand.CanBeInterrupt()))
        {
            isDragging = true;
            isHolding = false;
            hand.OnInputTouchStayEnd(touch.position);
        }
        // The camera turns by all the finger moved since it last turned it, so the first few
        // pixels of a drag count too.
        if (isDragging || isHolding && !hand.CanBeInterrupt())
        {
            if (isRotatable)
            {
                player.Rotate((touch.position.x - lookLast.x) * rotateSpeed, (lookLast.y - touch.position.y) * rotateSpeed);
            }
            lookLast = touch.position;
        }
        if (ended)
        {
            lookFinger = -1;
            if (!isDragging)
            {
                hand.OnInputTouchStayEnd(touch.position);
                if (!isHolding && isInteractable)
                {
                    hand.OnInputClick(touch.position);
                }
            }
            return;
        }
        if (isDragging || !isDiggable)
        {
            return;
        }
        if (!isHolding && lookTime >= holdTime)
        {
            isHolding = true;
            hand.OnInputTouchStayStart(touch.position);
        }
        if (isHolding)
        {
            hand.OnInputTouchStay(touch.position);
        }
        else
        {
            hand.OnInputTouchStayPre(touch.position);
        }
    }

    /// <summary>
    /// The jump button goes down (or a drag comes back onto it) or up.
    /// </summary>
    public void OnBtDown(bool isPressed)
    {
        isJumpPressed = isPressed && isMovable;
        if (isJumpPressed)
        {
            player.Jump();
        }
    }

    public void OnBtCancel()
    {
        isJumpPressed = false;
    }

    public void OnBtUp()
    {
        isJumpPressed = false;
    }
}
