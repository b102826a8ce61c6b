using UnityEngine;

public class UIActivityTextList : MonoBehaviour {

	public UITextList textList;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable()
	{
		// A value of 0 puts the scroll at the top each time the panel opens.
		textList.scrollBar.value = 0;
	}
	
	public void Init(string content)
	{
		textList.Add(content);
		textList.scrollBar.value = 0;
		
		UIScrollBar scroll = textList.scrollBar as UIScrollBar;
		if(scroll != null)
		{
			// A bar size of 1 means the text fits, so the scrollbar is made invisible.
			textList.scrollBar.alpha = (scroll.barSize == 1)?0:1;	
		}
	}
}
