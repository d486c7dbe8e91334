// Replacement for NGUI's UITweener: the base of the tweens; moves tweenFactor from 0 to 1 (or back) over duration in Update, then disables itself.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    private float mFactor;
    private float mSign = 1f;
    private bool mStarted;
    private float mWait;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public Direction direction
    {
        get { return mSign < 0f ? Direction.Reverse : Direction.Forward; }
    }

    private static int sFrame = -1;
    private static float sRealTime;
    private static float sRealDelta;

    /// <summary>
    /// This frame's step in seconds. With ignoreTimeScale it is the step of Time.realtimeSinceStartup since the
    /// previous frame (or, when that frame was not seen, deltaTime without timeScale), so a paused game still tweens.
    /// </summary>
    public static float DeltaTime(bool ignoreTimeScale)
    {
        if (!ignoreTimeScale)
        {
            return Time.deltaTime;
        }
        if (Time.frameCount != sFrame)
        {
            float now = Time.realtimeSinceStartup;
            if (Time.frameCount == sFrame + 1 && now >= sRealTime)
            {
                sRealDelta = now - sRealTime;
            }
            else
            {
                sRealDelta = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
            }
            sFrame = Time.frameCount;
            sRealTime = now;
        }
        return sRealDelta;
    }

    protected void Update()
    {
        float dt = DeltaTime(ignoreTimeScale);
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f)
            {
                return;
            }
            dt = -mWait;
        }
        mFactor += duration > 0f ? mSign * dt / duration : mSign;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = Mathf.Clamp01(2f - mFactor);
                mSign = -mSign;
            }
            else if (mFactor < 0f)
            {
                mFactor = Mathf.Clamp01(-mFactor);
                mSign = -mSign;
            }
        }
        else if (mSign > 0f ? mFactor > 0.99999f : mFactor < 0.00001f)
        {
            mFactor = mSign > 0f ? 1f : 0f;
            finished = true;
        }
        Sample(mFactor, finished);
        if (finished)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Applies the value at factor (0 is from, 1 is to) after easing it by method.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            f = f * f;
        }
        else if (method == Method.EaseOut)
        {
            f = f * (2f - f);
        }
        else if (method == Method.EaseInOut)
        {
            f = f * f * (3f - 2f * f);
        }
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Goes back to the start of the current direction (from when forward, to when reversed) and shows it; the delay runs again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mSign < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Enables the tween and sets its direction; it moves from where tweenFactor is now.
    /// </summary>
    public void Play(bool forward)
    {
        mSign = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }
}
