// Stand-in for the NGUI plug-in's animation pieces: UITweener and TweenAlpha/TweenColor/TweenPosition/
// TweenRotation/TweenScale (values moved over time by the frame loop, onFinished callbacks),
// UISpriteAnimation (with the project's Reset and OnPlayFinished) and TypewriterEffect.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

/// <summary>
/// Moves a value from 'from' to 'to' over 'duration' seconds after 'delay', once, looping or
/// ping-ponging, then runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public AnimationOrTween.Direction direction
    {
        get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == null)
            {
                UITweener before = current;
                current = this;
                EventDelegate.Execute(onFinished);
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                {
                    eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                }
                current = before;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the value at factor 0..1 after easing.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                break;
            case Method.EaseInOut:
                val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
                break;
            case Method.BounceIn:
                val = 1f - BounceOut(1f - val);
                break;
            case Method.BounceOut:
                val = BounceOut(val);
                break;
        }
        // NGUI also passes the eased value through the tweener's animationCurve before OnUpdate.
        // This stub has no curve and applies only the easing method.
        OnUpdate(val, isFinished);
    }

    static float BounceOut(float val)
    {
        if (val < 1f / 2.75f)
        {
            return 7.5625f * val * val;
        }
        if (val < 2f / 2.75f)
        {
            val -= 1.5f / 2.75f;
            return 7.5625f * val * val + 0.75f;
        }
        if (val < 2.5f / 2.75f)
        {
            val -= 2.25f / 2.75f;
            return 7.5625f * val * val + 0.9375f;
        }
        val -= 2.625f / 2.75f;
        return 7.5625f * val * val + 0.984375f;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Plays forward or backward from where the tween is now.
    /// </summary>
    public void Play(bool forward = true)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        enabled = true;
        Update();
    }

    public void Toggle()
    {
        if (mFactor > 0f)
        {
            mAmountPerDelta = -amountPerDelta;
        }
        else
        {
            mAmountPerDelta = Mathf.Abs(amountPerDelta);
        }
        enabled = true;
    }

    /// <summary>
    /// Goes back to the start of the current direction and waits for the delay again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }

    /// <summary>
    /// Adds (or reuses) the tween on go and starts it from the beginning.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        // On a component that is reused, this stub keeps its existing delay, onFinished list,
        // eventReceiver and callWhenFinished. NGUI's UITweener.Begin sets delay to zero and clears
        // those callbacks, so handlers from an earlier Begin still run here when the new tween
        // ends.
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>
/// Fades the widget or panel on this object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect cachedRect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null)
                {
                    mRect = GetComponentInChildren<UIRect>();
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return cachedRect != null ? cachedRect.alpha : 1f; }
        set
        {
            if (cachedRect != null)
            {
                cachedRect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
        }
        return comp;
    }
}

/// <summary>
/// Changes the colour of the widget on this object.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            // Only a UIWidget is driven here. NGUI's TweenColor falls back to a SpriteRenderer, a
            // renderer's material or a Light when there is no widget. This stub leaves those
            // untouched, and with no widget it reads the value as white.
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.color : Color.white;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
        }
        return comp;
    }
}

/// <summary>
/// Moves this object's local (or world) position.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace = false;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
        }
        return comp;
    }
}

/// <summary>
/// Turns this object between two sets of Euler angles.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, factor),
            Mathf.Lerp(from.y, to.y, factor),
            Mathf.Lerp(from.z, to.z, factor)));
    }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
        }
        return comp;
    }
}

/// <summary>
/// Scales this object.
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
        }
        return comp;
    }
}

/// <summary>
/// Flips the sprite on this object through the frames whose names start with namePrefix. Frame names
/// come from the sprite's atlas, which the stand-in does not have: a looping animation keeps playing
/// and a non-looping one is over on its first frame update.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
    public delegate void PlayFinished();

    /// <summary>
    /// Project addition: called when a non-looping animation has shown its last frame.
    /// </summary>
    public PlayFinished OnPlayFinished;

    protected int mFPS = 30;
    protected string mPrefix = "";
    protected bool mLoop = true;
    protected bool mActive = true;

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public string namePrefix
    {
        get { return mPrefix; }
        set { mPrefix = value ?? ""; }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    public bool isPlaying
    {
        get { return mActive; }
    }

    public void Play()
    {
        mActive = true;
    }

    public void Pause()
    {
        mActive = false;
    }

    public void ResetToBeginning()
    {
        // NGUI's UISpriteAnimation.ResetToBeginning also goes back to frame index zero and sets
        // the sprite to that frame. This stub only sets the playing flag, so the sprite is not
        // changed.
        mActive = true;
    }

    /// <summary>
    /// Project addition: plays the animation again from its first frame.
    /// </summary>
    public void Reset()
    {
        enabled = true;
        ResetToBeginning();
    }

    protected virtual void Update()
    {
        if (!mActive || mFPS <= 0 || mLoop)
        {
            return;
        }
        mActive = false;
        if (OnPlayFinished != null)
        {
            OnPlayFinished();
        }
    }
}

/// <summary>
/// Reveals the text of the label on this object a few characters at a time.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;

    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UILabel mLabel;
    string mFullText = "";
    int mCurrentOffset = 0;
    float mNextChar = 0f;
    bool mReset = true;
    bool mActive = false;

    public bool isActive
    {
        get { return mActive; }
    }

    public void ResetToBeginning()
    {
        Finish();
        mReset = true;
        mActive = true;
        mNextChar = 0f;
        mCurrentOffset = 0;
    }

    /// <summary>
    /// Shows the whole text at once.
    /// </summary>
    public void Finish()
    {
        if (mActive)
        {
            mActive = false;
            if (!mReset)
            {
                mCurrentOffset = mFullText.Length;
                mLabel.text = mFullText;
            }
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }

    protected virtual void OnEnable()
    {
        mReset = true;
        mActive = true;
    }

    protected virtual void Update()
    {
        if (!mActive)
        {
            return;
        }
        if (mReset)
        {
            mCurrentOffset = 0;
            mReset = false;
            mLabel = GetComponent<UILabel>();
            if (mLabel == null)
            {
                mActive = false;
                return;
            }
            mFullText = mLabel.text;
            mNextChar = 0f;
        }
        float time = RealTime.time;
        // Every character counts as one step here, markup included. NGUI's TypewriterEffect steps
        // over encoded symbols such as colour tags at once, and it can fade characters in and
        // pause after periods or new lines. The stub does none of this and reveals plain
        // substrings at a steady rate.
        while (mCurrentOffset < mFullText.Length && mNextChar <= time)
        {
            ++mCurrentOffset;
            float delay = 1f / Mathf.Max(1, charsPerSecond);
            mNextChar = (mNextChar == 0f ? time : mNextChar) + delay;
        }
        mLabel.text = mFullText.Substring(0, mCurrentOffset);
        if (mCurrentOffset >= mFullText.Length)
        {
            mActive = false;
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }
}
