// Stand-in for the NGUI plug-in's input controls and event plumbing (EventDelegate, UIEventListener,
// UIButtonColor, UIButton, UIButtonMessage, UIPlaySound, UIToggle, UIToggledObjects, UIInput, UIPopupList,
// UIProgressBar, UISlider, UIScrollBar), with the project's own additions (UIButton.SetEnable,
// UIButtonMessage.ButtonID, UIToggle.canCancelSelect, progress-bar slides).
// Clicks arrive as the "OnClick" message and presses as "OnPress"(bool), as the UI camera sends them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A callback kept in NGUI's event lists (onClick, onChange, onFinished...): a target script and the
/// name of its method, as a prefab holds it, or a code callback (kept in that form too when its target is
/// a script). The target + method form is carried into clones.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [NonSerialized]
    Callback mCallback;
    [SerializeField]
    MonoBehaviour mTarget;
    [SerializeField]
    string mMethodName;
    public bool oneShot = false;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
        if (call != null && call.Target is MonoBehaviour)
        {
            mTarget = (MonoBehaviour)call.Target;
            mMethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return mTarget; }
    }

    public string methodName
    {
        get { return mMethodName; }
    }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public bool Execute()
    {
        if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            System.Reflection.MethodInfo method = null;
            for (Type type = mTarget.GetType(); method == null && type != null; type = type.BaseType)
            {
                method = type.GetMethod(mMethodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(mTarget, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return mCallback == null;
        }
        if (obj is Callback)
        {
            Callback call = (Callback)obj;
            if (mCallback != null)
            {
                return mCallback.Equals(call);
            }
            return mTarget != null && ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            return ReferenceEquals(this, del) || (mCallback != null && mCallback.Equals(del.mCallback))
                || (mTarget != null && ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName);
        }
        return false;
    }

    public override int GetHashCode()
    {
        if (mTarget != null)
        {
            return mTarget.GetHashCode() ^ (mMethodName ?? "").GetHashCode();
        }
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }

    /// <summary>
    /// Runs every delegate in the list; one-shot delegates are removed after they run.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                list.RemoveAt(i);
                continue;
            }
            del.Execute();
            if (i >= list.Count)
            {
                break;
            }
            if (list[i] != del)
            {
                continue;
            }
            if (del.oneShot)
            {
                list.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
        {
            foreach (EventDelegate del in list)
            {
                if (del != null && del.isValid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces the list's contents with this one callback.
    /// </summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>
    /// Adds the callback unless the list already holds it.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Equals(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Lets code subscribe to the clicks of any object: UIEventListener.Get(go).onClick = handler.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public object parameter;
    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    /// <summary>
    /// The listener on go, added if it has none.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}

/// <summary>
/// Tints the target widget for the normal, pressed and disabled states.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected Color mDefaultColor = Color.white;
    protected bool mInitDone = false;
    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value); }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void Awake()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
        if (mInitDone)
        {
            return;
        }
        mInitDone = true;
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        if (widget != null)
        {
            mDefaultColor = widget.color;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal);
        }
    }

    public virtual void SetState(State value)
    {
        OnInit();
        mState = value;
        UIWidget widget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (widget == null)
        {
            return;
        }
        switch (value)
        {
            case State.Hover: widget.color = hover; break;
            case State.Pressed: widget.color = pressed; break;
            case State.Disabled: widget.color = disabledColor; break;
            default: widget.color = mDefaultColor; break;
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// A disabled button ignores clicks and shows its disabled colour. The button's collider, when
    /// it has one, is switched with it.
    /// </summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value)
            {
                return;
            }
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                enabled = value;
            }
            SetState(value ? State.Normal : State.Disabled);
        }
    }

    /// <summary>
    /// Project addition: enables or disables the button.
    /// </summary>
    public void SetEnable(bool isEnable)
    {
        isEnabled = isEnable;
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

/// <summary>
/// Sends a message naming a function to a target object when this object is clicked or pressed.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    /// <summary>
    /// Project addition: the id the screen uses to find this button's handler.
    /// </summary>
    public string ButtonID;

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Send();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Send();
        }
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        if (includeChildren)
        {
            receiver.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// Plays a sound when the object is clicked or pressed.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
    }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Play();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Play();
        }
    }

    public void Play()
    {
        NGUITools.PlaySound(audioClip, volume, pitch);
    }
}

/// <summary>
/// A check box or tab: holds an on/off value, fires onChange when it changes, and keeps at most one
/// toggle of a group on.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;

    /// <summary>
    /// Project addition: when false, clicking a toggle that is on leaves it on.
    /// </summary>
    public bool canCancelSelect = true;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = false;
    bool mValueSet = false;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        if (!mValueSet && startsActive)
        {
            Set(true);
        }
        else if (!mIsActive)
        {
            // As NGUI starts a toggle: the listeners of one left off hear its off state.
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
        mValueSet = true;
    }

    protected virtual void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (mIsActive && !canCancelSelect)
        {
            return;
        }
        value = !value;
    }

    void Set(bool state)
    {
        mValueSet = true;
        if (!state && !optionCanBeNone && group != 0 && mIsActive)
        {
            // One toggle of the group must stay on.
            bool otherOn = false;
            for (int i = 0; i < list.size; ++i)
            {
                UIToggle other = list[i];
                if (other != this && other.group == group && other.mIsActive)
                {
                    otherOn = true;
                }
            }
            if (!otherOn)
            {
                return;
            }
        }
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            for (int i = 0; i < list.size; )
            {
                UIToggle other = list[i];
                if (other != this && other.group == group)
                {
                    other.ForceOff();
                }
                if (list.size > i && list[i] == other)
                {
                    ++i;
                }
            }
        }
        mIsActive = state;
        if (activeSprite != null)
        {
            activeSprite.alpha = state ? 1f : 0f;
        }
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }

    void ForceOff()
    {
        bool keep = optionCanBeNone;
        optionCanBeNone = true;
        Set(false);
        optionCanBeNone = keep;
    }
}

/// <summary>
/// Shows the 'activate' objects and hides the 'deactivate' ones while the toggle on this object is on.
/// </summary>
public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    protected virtual void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null)
        {
            EventDelegate.Add(toggle.onChange, Toggle);
        }
    }

    public void Toggle()
    {
        if (!enabled || UIToggle.current == null)
        {
            return;
        }
        bool val = UIToggle.current.value;
        foreach (GameObject go in activate)
        {
            if (go != null)
            {
                go.SetActive(val);
            }
        }
        foreach (GameObject go in deactivate)
        {
            if (go != null)
            {
                go.SetActive(!val);
            }
        }
    }
}

/// <summary>
/// A text field: holds its value, shows it (or the default text) on its label and fires onChange.
/// </summary>
public class UIInput : UIWidgetContainer
{
    public static UIInput current;

    public UILabel label;
    public int characterLimit = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    protected string mValue = "";
    protected string mDefaultText = "";
    bool mDefaultRead = false;

    public string defaultText
    {
        get
        {
            ReadDefaultText();
            return mDefaultText;
        }
        set
        {
            mDefaultRead = true;
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            ReadDefaultText();
            string val = value ?? "";
            if (characterLimit > 0 && val.Length > characterLimit)
            {
                val = val.Substring(0, characterLimit);
            }
            if (mValue == val)
            {
                return;
            }
            mValue = val;
            UpdateLabel();
            UIInput previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Sends the value as entered (the Return key on a device).
    /// </summary>
    public void Submit()
    {
        UIInput previous = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = previous;
    }

    void ReadDefaultText()
    {
        if (!mDefaultRead)
        {
            mDefaultRead = true;
            if (label != null && string.IsNullOrEmpty(mValue))
            {
                mDefaultText = label.text;
            }
        }
    }

    void UpdateLabel()
    {
        if (label != null)
        {
            label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
        }
    }
}

/// <summary>
/// A drop-down list of strings; choosing an item sets value and fires the change events.
/// </summary>
public class UIPopupList : UIWidgetContainer
{
    public delegate void LegacyEvent(string val);

    public static UIPopupList current;

    public List<string> items = new List<string>();
    public bool isLocalized = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    LegacyEvent mLegacyEvent;
    protected string mSelectedItem;

    public LegacyEvent onSelectionChange
    {
        get { return mLegacyEvent; }
        set { mLegacyEvent = value; }
    }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            UIPopupList previous = current;
            current = this;
            if (mLegacyEvent != null)
            {
                mLegacyEvent(mSelectedItem);
            }
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

/// <summary>
/// A 0..1 bar: fills its foreground, places its thumb and fires onChange when its value changes.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    /// <summary>
    /// Project addition: called when a slide started by SlideTo ends.
    /// </summary>
    public delegate void ChangeFinishFunction();

    public static UIProgressBar current;

    public Transform thumb;
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public int numberOfSteps = 0;
    public OnDragFinished onDragFinished;
    public ChangeFinishFunction changeFinish;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;

    bool mSliding = false;
    float mSlideFrom;
    float mSlideLength;
    float mSlideTarget;
    float mSlideFactor;
    float mSlideSpeed;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val)
            {
                return;
            }
            mValue = val;
            ForceUpdate();
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    /// <summary>
    /// Alpha of the bar's foreground and background widgets.
    /// </summary>
    public float alpha
    {
        get
        {
            if (foregroundWidget != null)
            {
                return foregroundWidget.alpha;
            }
            if (backgroundWidget != null)
            {
                return backgroundWidget.alpha;
            }
            return 1f;
        }
        set
        {
            if (foregroundWidget != null)
            {
                foregroundWidget.alpha = value;
            }
            if (backgroundWidget != null)
            {
                backgroundWidget.alpha = value;
            }
            if (thumb != null)
            {
                UIWidget w = thumb.GetComponent<UIWidget>();
                if (w != null)
                {
                    w.alpha = value;
                }
            }
        }
    }

    /// <summary>
    /// Shows the current value on the foreground and thumb.
    /// </summary>
    public virtual void ForceUpdate()
    {
        float val = value;
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null)
        {
            sprite.fillAmount = val;
        }
        if (thumb != null && backgroundWidget != null)
        {
            Vector3 pos = thumb.localPosition;
            pos.x = backgroundWidget.transform.localPosition.x + (val - 0.5f) * backgroundWidget.width;
            thumb.localPosition = pos;
        }
    }

    /// <summary>
    /// Project addition: moves the bar from its value to target; speed is the share of the way
    /// covered per second.
    /// </summary>
    public void SlideTo(float target, float speed)
    {
        SlideTo(value, target, speed, 0);
    }

    /// <summary>
    /// Project addition: moves the bar from 'from' to 'to' at the given speed.
    /// </summary>
    public void SlideTo(float from, float to, float speed)
    {
        SlideTo(from, to, speed, 0);
    }

    /// <summary>
    /// Project addition: moves the bar from 'from' to 'to', first filling and restarting it 'loops'
    /// times (one per level gained), at the given speed.
    /// </summary>
    public void SlideTo(float from, float to, float speed, uint loops)
    {
        mSlideFrom = Mathf.Clamp01(from);
        mSlideTarget = Mathf.Clamp01(to);
        mSlideLength = loops + (mSlideTarget - mSlideFrom);
        mSlideSpeed = speed;
        mSlideFactor = 0f;
        mSliding = true;
        value = mSlideFrom;
        if (speed <= 0f || mSlideLength == 0f)
        {
            FinishSlide();
        }
    }

    void FinishSlide()
    {
        mSliding = false;
        value = mSlideTarget;
        if (changeFinish != null)
        {
            changeFinish();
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
        float pos = mSlideFrom + mSlideLength * mSlideFactor;
        float wrapped = pos - Mathf.Floor(pos);
        value = (pos > 0f && wrapped == 0f) ? 1f : wrapped;
    }
}

public class UISlider : UIProgressBar
{
}

/// <summary>
/// A slider whose thumb size (barSize) shows how much of the content is visible.
/// </summary>
public class UIScrollBar : UISlider
{
    protected float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mSize != val)
            {
                mSize = val;
                ForceUpdate();
            }
        }
    }
}
