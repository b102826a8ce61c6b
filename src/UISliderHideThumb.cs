/*
 * Hides a slider's thumb while its value is at least 0.999 and shows it otherwise, checking once
 * at start and again whenever the slider reports a finished change or drag.
 */
using UnityEngine;

public class UISliderHideThumb : MonoBehaviour {

    GameObject thumb;
    UISlider slider;

	void Start () 
    {
        slider = GetComponent<UISlider>();
        // Without a UISlider nothing is hooked up, so the thumb is never updated.
        if(slider == null)
            return;

        if (slider.value >= 0.999f)
        {
            slider.thumb.gameObject.SetActive(false);
        }
        else
        {
            slider.thumb.gameObject.SetActive(true);
        }

        slider.changeFinish += SliderValueChange;
        slider.onDragFinished += SliderValueChange;
	}

    void SliderValueChange()
    {
        if (slider.value >= 0.999f)
        {
            slider.thumb.gameObject.SetActive(false);
        }
        else
        {
            slider.thumb.gameObject.SetActive(true);
        }
    }
	
}
