/*
 * Steps through game stories from a NEXT button. Each press hides the story UI, advances the id
 * and, if DataConfigStory has that story, shows the UI with the id as sender.
 */
using UnityEngine;

public class TestGameStory : Controller
{
    /// <summary>
    /// Starts one below the first id shown, because ShowGameStory increments before using it.
    /// </summary>
    private uint id = 100000;
    private string currentID;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
    void OnGUI()
    {
        currentID = id.ToString();
        if (GUI.Button(new Rect(0,80,100,100),currentID+"\nNEXT"))
        {
            ShowGameStory();
        }
    }
    private void ShowGameStory()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGameStoryInterface");
        // Ids run from 100001 to 100065, and reaching 100066 wraps to 100001. An id with no story
        // leaves the UI hidden until the next press.
        id++;
        if (id >= 100066)
        {
            id = 100001;
        }
        if (!DataConfigStory.Singleton().HasGameStory(id))
        {
            return;
        }
        
        ShowUIInfo info = new ShowUIInfo();
        info.pSender = id;
        info.UIName = "UIGameStoryInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}
