/*
 * Animates a loading indicator: ShowPlayerInfo ignores its argument and starts two repeating
 * invokes, which Unity finds by method name.
 */
using UnityEngine;

public class UIWorldLeaguePlayerItem_Alpha : MonoBehaviour {

    public UILabel loadingLabel;
    public Transform rotationSprite;

    public void ShowPlayerInfo(bool isShow)
    {
        InvokeRepeating("ShowLoading", 1f, 1f);
        InvokeRepeating("RotationSprite", 0.1f, 0.1f);
    }

    /// <summary>
    /// Turns 36 degrees every 0.1 s, which is a full 360-degree turn each second.
    /// </summary>
    void RotationSprite()
    {
        rotationSprite.localEulerAngles = new Vector3(rotationSprite.localEulerAngles.x, rotationSprite.localEulerAngles.y, rotationSprite.localEulerAngles.z - 36f);
    }

    /// <summary>
    /// Cycles the dots once a second; any other text is left unchanged, so the label must start as
    /// one of the three forms.
    /// </summary>
    void ShowLoading()
    {
        if (loadingLabel.text == ".")
        {
            loadingLabel.text = ". .";
        }
        else if (loadingLabel.text == ". .")
        {
            loadingLabel.text = ". . .";
        }
        else if (loadingLabel.text == ". . .")
        {
            loadingLabel.text = ".";
        }
    }
}
