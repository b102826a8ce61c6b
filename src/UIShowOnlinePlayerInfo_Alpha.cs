/*
 * Placeholder for an empty player slot. ShowPlayerInfo(false) hides it with all its parts.
 * ShowPlayerInfo(true) starts two timers: one cycles the dots of the loading text every second,
 * and the other turns a sprite every 0.1 s.
 */
using UnityEngine;

public class UIShowOnlinePlayerInfo_Alpha : MonoBehaviour
{

    public GameObject wheelSprite;
    public UILabel loadingLabel;
    public UILabel playerLabel;

    public GameObject bgSprite;
    public Transform rotationSprite;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPlayerInfo(bool isShow)
    {
        if (!isShow)
        {
            this.gameObject.SetActive(false);
            wheelSprite.SetActive(false);
            loadingLabel.gameObject.SetActive(false);
            playerLabel.gameObject.SetActive(false);
            bgSprite.SetActive(false);
            rotationSprite.gameObject.SetActive(false);
        }
        else
        {
            // InvokeRepeating calls methods by name, so renaming ShowLoading or RotationSprite
            // breaks these timers silently.
            InvokeRepeating("ShowLoading", 1, 1);
            InvokeRepeating("RotationSprite", 0.1f, 0.1f);
        }
    }

    private void RotationSprite()
    {
        // A 36 degree step every 0.1 s completes one turn per second.
        rotationSprite.localEulerAngles = new Vector3(rotationSprite.localEulerAngles.x, rotationSprite.localEulerAngles.y, (rotationSprite.localEulerAngles.z - 36));
 
    }


    private void ShowLoading()
    {
        // Only the three dot strings advance, so the label must start as one of them; any other
        // text stays unchanged.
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
