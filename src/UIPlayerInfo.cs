/*
 * Fills one ranking row with the rank number, the score with a unit chosen by competition type,
 * and the player's name, and sets a click that opens that player's detail screen. The player ID is
 * kept in playerIdx so that the name and portrait events registered in OnEnable can refresh the
 * same row later. A name wider than maxWidth starts a tween that slides it left.
 */
using static GameEvent;
using UnityEngine;
using zenvodor.app.scene;



/// <summary>
/// UI玩家信息。
/// </summary>
public class UIPlayerInfo : Controller
{
	public UILabel playerNameLabel;

	public UILabel gradeLabel;

	public UILabel rankLabel;

	public UITexture iconTexture;

	public GameObject bgSprite;

	private uint playerIdx;

	private string playerName;

	/// <summary>
	/// Width limit for the name widget; wider names get the sliding tween.
	/// </summary>
	private int maxWidth = 210;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		base.RegistListen(FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(this.OnHandleNameInfo));
		base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(this.OnHandleLoadedPortrait));
	}

	private void OnDisable()
	{
		base.UnRegistListen(FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(this.OnHandleNameInfo));
		base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(this.OnHandleLoadedPortrait));
	}

	public void ShowRankInfo(RankItemInfo rankItem, LevelDataInfo levelInfo)
	{
		// A null rank item or level info leaves the row unchanged.
		if (rankItem == null || levelInfo == null)
		{
			return;
		}
		this.playerIdx = rankItem.char_idx;
		string text = string.Empty;
		// The current user's row gets its own colour tag and turns on bgSprite; other rows get a
		// different tag.
		if (rankItem.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
		{
			text = "[dfe192]";
			if (this.bgSprite != null)
			{
				this.bgSprite.SetActive(true);
			}
		}
		else
		{
			text = "[69b2f3]";
		}
		this.rankLabel.text = text + rankItem.ranking.ToString();
		// Ranks 1 to 3 get a separate gradient from all other ranks.
		if (rankItem.ranking <= 3u)
		{
			this.rankLabel.gradientBottom = new Color(0.99607843f, 0.8980392f, 0.3529412f);
			this.rankLabel.gradientTop = new Color(1f, 1f, 0.99215686f);
		}
		else
		{
			this.rankLabel.gradientBottom = new Color(0.83137256f, 0.83137256f, 0.83137256f);
			this.rankLabel.gradientTop = new Color(1f, 1f, 1f);
		}
		this.gradeLabel.text = text + rankItem.score.ToString();
		// For these five types the name comes from the rank item, or from a config lookup by ID
		// when empty. The unit is 分 for the big league and 秒 for the others.
		if (levelInfo.MainType == CompetitionType.eCAREER_COMPETITION || levelInfo.MainType == CompetitionType.eBIG_AWARD_COMPETITION || levelInfo.MainType == CompetitionType.eONLINE_COMPETITION || levelInfo.MainType == CompetitionType.eCAR_MASTER_COMPETITION || levelInfo.MainType == CompetitionType.eBIG_LEAGUE)
		{
			if (string.IsNullOrEmpty(rankItem.name))
			{
				this.playerName = DataConfigPlayer.Singleton().GetPlayerName(rankItem.char_idx);
			}
			else
			{
				this.playerName = rankItem.name;
			}
			if (levelInfo.MainType == CompetitionType.eBIG_LEAGUE)
			{
				this.gradeLabel.text += "分";
			}
			else
			{
				this.gradeLabel.text += "秒";
			}
			UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.ShowPlayerInfo);
		}
		else if (levelInfo.MainType == CompetitionType.eCLASSICAL_COMPETITION)
		{
			this.playerName = DataConfigPlayer.Singleton().GetPlayerName(rankItem.name, rankItem.char_idx);
			// Classical races pick the unit by ExType. Types 10 and 11 truncate the score to an
			// int before adding 米. Any other ExType keeps the score text from above with no unit.
			switch (levelInfo.ExType)
			{
			case 13:
				this.gradeLabel.text = text + rankItem.score.ToString();
				this.gradeLabel.text += "秒";
				break;
			case 10:
				this.gradeLabel.text = text + ((int)rankItem.score).ToString();
				this.gradeLabel.text += "米";
				break;
			case 11:
				this.gradeLabel.text = text + ((int)rankItem.score).ToString();
				this.gradeLabel.text += "米";
				break;
			case 12:
				this.gradeLabel.text = text + rankItem.score.ToString();
				this.gradeLabel.text += "次";
				break;
			}
			UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.ShowPlayerInfo);
		}
		else if (levelInfo.MainType == CompetitionType.eMADMAN_COMPETITION)
		{
			// Madman rows add 分 and use the raw name, and no click handler is set here.
			this.gradeLabel.text += "分";
			this.playerName = rankItem.name;
		}
		this.playerNameLabel.text = text + this.playerName;
		UIWidget component = this.playerNameLabel.gameObject.GetComponent<UIWidget>();
		// A name wider than the limit is tweened left by its own width over 4 seconds. With a
		// width of 300, the target x is 300 less than the current x.
		if (component.width > this.maxWidth)
		{
			TweenPosition_Extern component2 = this.playerNameLabel.gameObject.GetComponent<TweenPosition_Extern>();
			component2.to = new Vector3(this.playerNameLabel.transform.localPosition.x - component.width, component2.to.y, component2.to.z);
			component2.duration = 4f;
			component2.enabled = true;
			component2.PlayForward();
		}
	}

	private void ShowPlayerInfo(GameObject arg)
	{
		LogManager.Log("显示玩家信息！");
		ShowUIInfo showUIInfo = new ShowUIInfo();
		showUIInfo.UIName = "UIPlayerDetailInfo";
		showUIInfo.pSender = this.playerIdx;
		base.SendEvent(UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
	}

	private string GetTimeString(int second)
	{
		// Formats seconds as minutes:seconds with no zero padding, so 125 gives 2:5. Zero or
		// negative input gives an empty string.
		if (second <= 0)
		{
			return string.Empty;
		}
		string text = string.Empty;
		int num = second / 60;
		int num2 = second % 60;
		text = num + ":" + num2;
		LogManager.Log(string.Concat(new object[]
		{
			"当前时间：",
			text,
			"/",
			second
		}));
		return text;
	}

	private object OnHandleNameInfo(object pSender)
	{
		this.playerNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(this.playerIdx);
		return null;
	}

	private object OnHandleLoadedPortrait(object vArg)
	{
		// The icon changes only when a portrait for this row's player is available; the event
		// fires for any loaded portrait.
		Texture2D withId = GetPortraitFile.Singleton().GetWithId(this.playerIdx);
		if (withId != null)
		{
			this.iconTexture.mainTextureUnconvertedMaterial = withId;
		}
		return null;
	}
}
