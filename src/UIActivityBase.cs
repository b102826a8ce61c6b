/*
 * Shared base for activity panels: a subclass sets act_id, then Init loads that activity's config
 * and fills the icon and two titles. CheckActivity lets actions proceed only while the config
 * exists and the activity has not run out of time.
 */
using UnityEngine;

/************************************************************
 * 作用：活动类
 ***********************************************************/
public class UIActivityBase : Controller
{
	public UILabel m_title;
	public UILabel m_title2;

	public UITexture m_icon;
	protected ActivityConfigInfo act_config; 		//活动配置信息
	protected uint act_id; 							//活动ID
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Init()
	{
		act_config = DataConfigActivity.Singleton().GetActivityConfigInfo(act_id);
		if(act_config == null)
		{
			LogManager.LogError("读取月卡活动配置信息出错,活动ID = " + act_id);
			return;
		}
		m_icon.suitPic = true;
		// The icon texture is found by the name "icon_" followed by the activity ID.
		m_icon.mainTexture = ResourcesManager.Singleton().LoadTagTextureInResources("icon_" + act_config.id);
		m_icon.MakePixelPerfect();
		
		m_title.text = act_config.name;
		m_title2.text = act_config.title;
	}
	
	protected bool CheckActivity()
	{
		if(act_config == null)
		{
			LogManager.LogError("读取月卡活动配置信息出错,活动ID = " + act_id);
			return false;
		}
		
		if(ActivityDataManager.Instance.IsOverTime(act_config.id))
		{
			return false;
		}
		return true;
	}
}
