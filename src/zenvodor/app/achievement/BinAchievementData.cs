/*
 * Per-achievement progress in two forms: BinAchievementData2C adds the achievement type and holds
 * both stages as AchievementProgressType, while BinAchievementData keeps the stages as raw bytes;
 * both have only private constructors.
 */
namespace zenvodor.app.achievement
{
    public class BinAchievementData2C
    {
        AchievementType achievement_type;
        uint progress_count;  // 单次玩法的成就成长进度（不用考虑周期重置）
        AchievementProgressType achievement_stage;  // 成长阶段
        AchievementProgressType praise_stage;  // 领取阶段

        private BinAchievementData2C()
        {
        }
    }

    public class BinAchievementData
    {
        uint progress_count;  // 单次玩法的成就成长进度（不用考虑周期重置）
        byte achievement_stage;  // 成长阶段
        byte praise_stage;  // 领取阶段

        private BinAchievementData()
        {
        }
    }
}
