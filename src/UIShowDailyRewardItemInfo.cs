/*
 * Fills one daily-reward track card with a score line, a numbered track name and the race texture.
 * The scene config is cached in Awake, so ShowCurrentRaceInfo must run after Awake.
 */
using System;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UIShowDailyRewardItemInfo : Controller
{
    public UILabel nameLabel;
    public UITexture bgTexture;
    public UILabel scoreLabel;

    private DataConfigScene sceneConfig;

    void Awake()
    {
        sceneConfig = DataConfigScene.Singleton();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 显示每日竞速界面的每条赛道的信息
    /// </summary>
    /// <param name="levelData">本地配置信息</param>
    /// <param name="ele">数据记录块</param>
    /// <param name="id">赛道的编号</param>
    public void ShowCurrentRaceInfo(LevelDataInfo levelData, ClientCompetitionEle ele, UInt32 id)
    {
        if (levelData == null)
        {
            LogManager.Log("关卡数据为空！");
            return;
        }

        // No record, or a zero param_2, shows a grey placeholder; otherwise param_2 is formatted
        // into the score text.
        if (ele == null || ele.param_2 == 0)
        {
            scoreLabel.text = Localization.Get("UIDailyRewardRacing_12");
            scoreLabel.gradientTop = new Color(0.48f, 0.48f, 0.48f);
            scoreLabel.gradientBottom = new Color(0.48f, 0.48f, 0.48f);
        }
        else
        {
            scoreLabel.text = string.Format(Localization.Get("UIDailyRewardRacing_13"), ele.param_2);
        }

        // id is zero-based and pre-incremented for display, so track 0 shows as 1.
        nameLabel.text = string.Format(Localization.Get("UIDailyRewardRacing_14"), ++id) + sceneConfig.GetTargetSceneName(levelData.MapPrefab);

        // The texture is replaced only when loading returns one; otherwise the previous image
        // stays.
        Texture bgTexture = ResourcesManager.Singleton().LoadRaceTextureIconInResources(levelData.MapPrefab);
        if (bgTexture != null)
        {
            this.bgTexture.mainTexture = bgTexture;
        }
    }
}
