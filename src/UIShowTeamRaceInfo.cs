/*
 * Fills a team-race career prompt with one stage's name, background image and this player's score
 * for that stage. The score comes from the player's per-branch integral array in FleetMyData,
 * which is fetched on the first call. The scene name comes from the scene config cached in Awake.
 */
using UnityEngine;


/// <summary>
/// 车队赛生涯模式的提示界面挂接脚本
/// </summary>
public class UIShowTeamRaceInfo : Controller
{
    public UILabel nameLabel;//车队赛名称
    public UITexture bgTexture;//车队赛对应背景图片
    public UILabel scoreLabel; //车队赛积分显示
    private FleetMyData teamData;
    private DataConfigScene sceneConfig;

    void Awake()
    {
        // Cached here because ShowCurrentRaceInfo reads it for the stage name on every call.
        sceneConfig = DataConfigScene.Singleton();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 显示当前的车队赛信息
    /// </summary>
    /// <param name="levelData">关卡数据</param>
    /// <param name="index">在list里的下标</param>
    public void ShowCurrentRaceInfo(LevelDataInfo levelData, int index)
    {
        if (levelData == null)
        {
            LogManager.Log("关卡数据为空！");
            return;
        }
        if (teamData == null)
        {
            teamData = FleetMyData.Instance();
        }
        uint[] total_integral = teamData.GetMyMemberData.branch_integer;
        // An index past the end of branch_integer leaves scoreLabel untouched, so it keeps
        // whatever text and colour it already had.
        if (index <= total_integral.Length - 1)
        {
            if (teamData.GetMyMemberData.branch_integer[index] == 0)
            {
                scoreLabel.text = "未参赛";
                scoreLabel.gradientTop = new Color(0.48f, 0.48f, 0.48f);
                scoreLabel.gradientBottom = new Color(0.48f, 0.48f, 0.48f);
            }
            else
            {
                // A nonzero score is shown only when the fleet data belongs to the same period.
                // Otherwise the label shows the same grey "not entered" state as a zero score.
                if (FleetDataManager.Instance.isSamePeriod)
                {
                    scoreLabel.text = "积分 " + teamData.GetMyMemberData.branch_integer[index].ToString();
                }
                else
                {
                    scoreLabel.text = "未参赛";
                    scoreLabel.gradientTop = new Color(0.48f, 0.48f, 0.48f);
                    scoreLabel.gradientBottom = new Color(0.48f, 0.48f, 0.48f);
                }
            }
        }
        // The index is made 1-based for display, so index 0 shows as stage 1.
        nameLabel.text = "第" + (index = index + 1).ToString() + "站 " + sceneConfig.GetTargetSceneName(levelData.MapPrefab);
        Texture bg = ResourcesManager.Singleton().LoadRaceTextureIconInResources(levelData.MapPrefab);
        // When no texture loads, the previous background stays in place.
        if (bg != null)
            bgTexture.mainTexture = bg;
    }
}
