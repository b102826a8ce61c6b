/*
 * Shows one paint entry: its name, icon, duration text, status and equipped flag, and reports
 * clicks through ClickFun. setInfo chooses the labels depending on whether the entry is owned,
 * timed or permanent. For timed entries, Update recomputes the remaining time every frame. When
 * that time runs out, Update drops m_info and, if the entry is selected, fires ClickFun again so
 * the owner can refresh.
 */
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;

public class UICarpaintItem : Controller
{
	public RegistFunction ClickFun;
	public UILabel m_nameLabel;
	public UILabel m_timeLabel;
	public UILabel m_statusLabel;
	public UITexture m_icon;
	public GameObject m_selectObj;
	public GameObject m_equipFlag;
	private CarPaintItemInfo m_Info;
	private bool isSelected = false;
	public void OnClickItem()
	{
		LogManager.Log("item clicked!");
		if (ClickFun != null) {
			ClickFun(m_Info);
		}
	}
	
	void Start()
	{
	
	}
	
	void Update()
	{
		if(m_Info!=null && m_Info.m_info!=null && m_Info.m_info.paint_time_type == ECarPaintTimeType.eCarPaintTimeType_Time){
			// Remaining seconds = create_time + dur_time - now, all counted from 2009. For
			// example, created at 1000 with a duration of 3600 and now 4000, 600 seconds remain.
			long curT = (long)(m_Info.m_info.dur_time+m_Info.m_info.create_time-TimeUtils.GetTimeSince2009InSecond());
			if(curT>0){
				this.m_statusLabel.text = (Localization.Get("PART_67",true)+" "+TimeUtils.GetTimeToHoursMinutes((uint)curT));
			}else{
				// Clearing m_info makes the guard above fail, so the countdown stops after expiry.
				m_Info.m_info = null;
				this.m_statusLabel.text = Localization.Get("PART_66",true);
				if(isSelected)
					ClickFun(m_Info);
			}
		}
	}
	
	public void setInfo(CarPaintItemInfo info,GameCarParameter carInfo)
	{
		m_Info = info;
		// Shows the equipped flag when this config's ID matches the car's current paint index.
		m_equipFlag.SetActive(m_Info.m_configInfo.ID ==carInfo.m_Data.m_PaintInfo.curr_idx);
		if(m_Info.m_info == null){
			// ID 0 is treated as the car's default paint, with no time limit and no status.
			if(m_Info.m_configInfo.ID == 0)
			{
				m_timeLabel.text = Localization.Get("PART_68",true);
				m_statusLabel.text = string.Empty;
			}else{
				// A configured duration of 0 is shown with the same label as a permanent paint.
				if(m_Info.m_configInfo.duringTime>0)
				{
					m_timeLabel.text = Localization.Get("PART_69",true)+" "+TimeUtils.GetTimeToHoursMinutes(m_Info.m_configInfo.duringTime);
				}else{
					m_timeLabel.text = Localization.Get("PART_68",true);
				}
				m_statusLabel.text = Localization.Get("PART_66",true);
			}
		}else{
			if(m_Info.m_info.paint_time_type == ECarPaintTimeType.eCarPaintType_Forever)
			{
				m_timeLabel.text = Localization.Get("PART_68",true);
				m_statusLabel.text = string.Empty;
			}else{
				m_timeLabel.text = Localization.Get("PART_69",true)+" "+TimeUtils.GetTimeToHoursMinutes(m_Info.m_info.dur_time);
				// This subtraction is done in uint, unlike the long cast in Update.
				uint curT = m_Info.m_info.dur_time+m_Info.m_info.create_time-(uint)TimeUtils.GetTimeSince2009InSecond();
				m_statusLabel.text = Localization.Get("PART_67",true)+" "+TimeUtils.GetTimeToHoursMinutes(curT);
			}
		}
		
		this.m_nameLabel.text = m_Info.m_configInfo.Name;
		// ID 0 uses the car's own icon; every other ID uses its decal icon.
		if(m_Info.m_configInfo.ID == 0){
			m_icon.mainTexture = ResourcesManager.Singleton().LoadIconCarTexture(carInfo.m_Info.Icon,true);
			m_icon.MakePixelPerfect();
		}else{
			m_icon.mainTexture = ResourcesManager.Singleton().LoadIconGraphTex(m_Info.m_configInfo.Icon);
			m_icon.MakePixelPerfect();
		}
	}
	
	public CarPaintItemInfo getInfo(){
		return this.m_Info;
	}
	public void setButtonId(int index)
	{
		// For example, index 3 gives the ButtonID "Button_3".
		gameObject.GetComponentInChildren<UIButtonMessage>().ButtonID = "Button_"+index;
	}
	
	public void setSelected(bool b)
	{
		// Update reads this flag to decide whether to fire ClickFun again on expiry.
		isSelected = b;
		m_selectObj.SetActive(b);
	}
	
}
