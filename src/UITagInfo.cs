/*
 * Plain data for one tab: label text, flag sprite, content object and numeric id.
 */
using UnityEngine;

public class UITagInfo
{
    public UISprite flag;
    public string txt = "标签";

    public GameObject content;
	public int id;
}
