// Stand-in for the NGUI plug-in's drawable widgets and panels (UIRect, UIWidget, UIBasicSprite, UISprite,
// UITexture, UILabel, UIPanel, UIDrawCall, UIWidgetContainer, UIAnchor, UIStretch), with the project's own
// additions (grey state, number slides on labels, textures that keep their material, fit-to-size pictures).
// Nothing is drawn: each widget keeps its text, colour, size and texture so the game can read them back.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of widgets and panels: an alpha that multiplies down the hierarchy.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>
    /// The nearest UIRect above this one, or null.
    /// </summary>
    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            return t != null ? t.GetComponentInParent<UIRect>() : null;
        }
    }

    /// <summary>
    /// Alpha after every parent's alpha is multiplied in.
    /// </summary>
    public float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? alpha * p.finalAlpha : alpha;
        }
    }
}

/// <summary>
/// Base for NGUI's non-drawing behaviours (grids, buttons, toggles...).
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    protected Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;
    protected Pivot mPivot = Pivot.Center;
    protected int mChangeCount = 0;

    /// <summary>
    /// Project addition: the widget is shown greyed out.
    /// </summary>
    public bool m_IsGray = false;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                MarkAsChanged();
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            color = c;
        }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                MarkAsChanged();
            }
        }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; MarkAsChanged(); }
    }

    public void SetDimensions(int w, int h)
    {
        w = Mathf.Max(w, 2);
        h = Mathf.Max(h, 2);
        if (mWidth != w || mHeight != h)
        {
            mWidth = w;
            mHeight = h;
            MarkAsChanged();
        }
    }

    /// <summary>
    /// Counts changes; the stand-in has no draw calls to rebuild.
    /// </summary>
    public virtual void MarkAsChanged()
    {
        mChangeCount++;
    }

    /// <summary>
    /// Project addition: greys the widget out (true) or restores its colours (false).
    /// </summary>
    public void SetIsGray(bool isGray)
    {
        if (m_IsGray != isGray)
        {
            m_IsGray = isGray;
            MarkAsChanged();
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        transform.localPosition = pos;
    }
}

public abstract class UIBasicSprite : UIWidget
{
    protected float mFillAmount = 1f;

    /// <summary>
    /// Visible part of a filled sprite, 0..1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mFillAmount != val)
            {
                mFillAmount = val;
                MarkAsChanged();
            }
        }
    }
}

public class UISprite : UIBasicSprite
{
    protected string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName != value)
            {
                mSpriteName = value;
                MarkAsChanged();
            }
        }
    }
}

public class UITexture : UIBasicSprite
{
    protected Texture mTexture;

    /// <summary>
    /// Project addition: MakePixelPerfect fits the picture inside the widget's current size, keeping
    /// its proportions, instead of taking the picture's own size.
    /// </summary>
    public bool suitPic = false;

    public Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            if (mTexture != value)
            {
                mTexture = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Project addition: sets the texture and keeps the widget's own material (used for pictures
    /// loaded at run time, such as portraits).
    /// </summary>
    public Texture mainTextureUnconvertedMaterial
    {
        get { return mTexture; }
        set { mainTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex == null)
        {
            return;
        }
        int w = tex.width;
        int h = tex.height;
        if (w <= 0 || h <= 0)
        {
            return;
        }
        if (suitPic)
        {
            float scale = Mathf.Min((float)mWidth / w, (float)mHeight / h);
            SetDimensions(Mathf.RoundToInt(w * scale), Mathf.RoundToInt(h * scale));
        }
        else
        {
            SetDimensions(w, h);
        }
    }
}

public class UILabel : UIWidget
{
    public delegate void OnFinishLabelSlideDelegate(UILabel label);

    protected string mText = "";
    protected int mFontSize = 16;
    protected bool mApplyGradient = false;
    protected Color mGradientTop = Color.white;
    protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// Project addition: text put after the number while a slide runs and when it ends.
    /// </summary>
    public string m_PostfixStr = "";

    /// <summary>
    /// Project addition: called with the label when a number slide reaches its target.
    /// </summary>
    public OnFinishLabelSlideDelegate OnFinishLabelSlide;

    bool mSliding = false;
    double mSlideFrom;
    double mSlideTo;
    double mSlideValue;
    bool mHasSlideValue = false;
    float mSlideFactor;
    float mSlideSpeed;

    public string text
    {
        get { return mText; }
        set
        {
            string val = value ?? "";
            if (mText != val)
            {
                mText = val;
                MarkAsChanged();
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            if (mFontSize != value)
            {
                mFontSize = value;
                MarkAsChanged();
            }
        }
    }

    public bool applyGradient
    {
        get { return mApplyGradient; }
        set { mApplyGradient = value; MarkAsChanged(); }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { mGradientTop = value; MarkAsChanged(); }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; MarkAsChanged(); }
    }

    /// <summary>
    /// Project addition: counts the shown number from its current value up or down to target.
    /// speed is the share of the way covered per second (10 takes a tenth of a second).
    /// </summary>
    public void SlideTo(double target, float speed)
    {
        SlideTo(CurrentNumber(), target, speed);
    }

    /// <summary>
    /// Project addition: counts the shown number from 'from' to 'to' at the given speed.
    /// </summary>
    public void SlideTo(double from, double to, float speed)
    {
        StartSlide(from, to, speed);
    }

    /// <summary>
    /// Project addition: counts the shown number from 'from' to 'to' over 'duration' seconds.
    /// </summary>
    public void SlideToByDuration(double from, double to, float duration)
    {
        StartSlide(from, to, duration > 0f ? 1f / duration : 0f);
    }

    double CurrentNumber()
    {
        if (mHasSlideValue)
        {
            return mSlideValue;
        }
        string s = mText;
        if (!string.IsNullOrEmpty(m_PostfixStr) && s.EndsWith(m_PostfixStr))
        {
            s = s.Substring(0, s.Length - m_PostfixStr.Length);
        }
        double value;
        return double.TryParse(s.Trim(), out value) ? value : 0;
    }

    void StartSlide(double from, double to, float speed)
    {
        mSlideFrom = from;
        mSlideTo = to;
        mSlideSpeed = speed;
        mSlideFactor = 0f;
        mSliding = true;
        ShowNumber(from);
        if (speed <= 0f || from == to)
        {
            FinishSlide();
        }
    }

    void ShowNumber(double value)
    {
        mSlideValue = Math.Round(value);
        mHasSlideValue = true;
        text = mSlideValue.ToString("0") + m_PostfixStr;
    }

    void FinishSlide()
    {
        mSliding = false;
        ShowNumber(mSlideTo);
        if (OnFinishLabelSlide != null)
        {
            OnFinishLabelSlide(this);
        }
    }

    protected virtual void Update()
    {
        if (!mSliding)
        {
            return;
        }
        mSlideFactor += mSlideSpeed * Time.deltaTime;
        if (mSlideFactor >= 1f)
        {
            FinishSlide();
            return;
        }
        ShowNumber(mSlideFrom + (mSlideTo - mSlideFrom) * mSlideFactor);
    }
}

public class UIPanel : UIRect
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }

    public static List<UIPanel> list = new List<UIPanel>();

    public bool widgetsAreStatic = false;
    public Vector4 drawCallClipRange = new Vector4(0f, 0f, 1f, 1f);

    protected float mAlpha = 1f;
    protected int mDepth = 0;
    protected Clipping mClipping = Clipping.None;
    protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    protected Vector2 mClipOffset = Vector2.zero;
    protected Vector2 mClipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public bool hasClipping
    {
        get { return mClipping == Clipping.SoftClip || mClipping == Clipping.TextureMask; }
    }

    /// <summary>
    /// Clip rectangle: centre x, centre y, width, height.
    /// </summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>
    /// How far the content has been scrolled inside the clip rectangle.
    /// </summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>
    /// Size of the visible area: the clip rectangle when clipping, otherwise the screen.
    /// </summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != Clipping.None)
        {
            return new Vector2(mClipRange.z, mClipRange.w);
        }
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Marks every widget under the panel as changed.
    /// </summary>
    public void Refresh()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
        {
            w.MarkAsChanged();
        }
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>
/// One batch of widgets drawn together; the stand-in draws nothing.
/// </summary>
public class UIDrawCall : MonoBehaviour
{
}

/// <summary>
/// Keeps the object at a side or corner of the screen.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Camera uiCamera = null;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    protected virtual void Update()
    {
        float w = Screen.width;
        float h = Screen.height;
        float x = w * 0.5f;
        float y = h * 0.5f;
        switch (side)
        {
            case Side.BottomLeft: x = 0f; y = 0f; break;
            case Side.Left: x = 0f; break;
            case Side.TopLeft: x = 0f; y = h; break;
            case Side.Top: y = h; break;
            case Side.TopRight: x = w; y = h; break;
            case Side.Right: x = w; break;
            case Side.BottomRight: x = w; y = 0f; break;
            case Side.Bottom: y = 0f; break;
        }
        x += relativeOffset.x * w + pixelOffset.x;
        y += relativeOffset.y * h + pixelOffset.y;
        Camera cam = uiCamera != null ? uiCamera : NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam != null)
        {
            Vector3 world = cam.ScreenToWorldPoint(new Vector3(x, y, 0f));
            world.z = transform.position.z;
            transform.position = world;
        }
    }
}

/// <summary>
/// Stretches a widget to the screen size.
/// </summary>
public class UIStretch : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }

    public Style style = Style.None;
    public Vector2 relativeSize = Vector2.one;

    protected virtual void Update()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null || style == Style.None)
        {
            return;
        }
        int w = widget.width;
        int h = widget.height;
        if (style == Style.Horizontal || style == Style.Both)
        {
            w = Mathf.RoundToInt(Screen.width * relativeSize.x);
        }
        if (style == Style.Vertical || style == Style.Both)
        {
            h = Mathf.RoundToInt(Screen.height * relativeSize.y);
        }
        widget.SetDimensions(w, h);
    }
}
