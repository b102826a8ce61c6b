/*
 * Plays an audio clip through NGUITools when the chosen NGUI event (click, hover in or out, press
 * or release) reaches the object, or when Play is called. Start replaces the inspector volume with
 * the sound manager's effect volume. mIsOver filters repeated hover or press states for the
 * OnMouseOver and OnPress triggers.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a clickable button or other type of element will make it play the specified sound.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Play Sound With No Button")]
public class UIPlaySoundWithNOButton : MonoBehaviour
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

    public UnityEngine.AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    [Range(0f, 1f)] public float volume = 1f;
    [Range(0f, 2f)] public float pitch = 1f;

    bool mIsOver = false;

    bool canPlay
    {
        get
        {
            if (!enabled) return false;

            UIButton btn = GetComponent<UIButton>();
            return btn == null || btn.isEnabled;
        }
    }
    void Start()
    {
        // The inspector volume is overwritten once here; later changes to the effect volume are
        // not picked up.
        volume = ((SoundBase)SoundManager.Singleton().m_SoundEffect).GetVolume();
    }
    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            // Repeated hover calls with the same state are ignored, so the sound plays once per
            // entry.
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }

        if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // The press trigger shares mIsOver, so repeated press events with the same state play
            // only once; release has no such filter.
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }

        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }

    /// <summary>
    /// Highlight the play button when the item is selected if we're using a controller.
    /// </summary>

    void OnSelect(bool isSelected) { if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller) OnHover(isSelected); }
    /// <summary>
    /// Plays regardless of trigger. The event handlers never match the Custom trigger, so that
    /// trigger depends on this method.
    /// </summary>
    public void Play()
    {
        NGUITools.PlaySound(audioClip, volume, pitch);
    }
}
