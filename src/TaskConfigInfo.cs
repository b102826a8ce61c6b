/*
 * Builds one task definition from config XML: its identity and chain, targets, guides, flags, text
 * and a list of rewards. The XmlElement constructor reads each attribute only when present, so
 * absent ones keep their defaults. The XmlTextLoader constructor reads all of them
 * unconditionally. Both end by deriving needGuide from guideID and by zipping the three reward
 * arrays into rewardList, so that step must run after those arrays are read.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Task row. Reward_Type, Reward_ID and Reward_Value are '|' lists matched by position.
/// </summary>
public class TaskConfigInfo
{
    public uint ID;
    public uint NextID;     //后置任务ID
    //任务类型
    public uint MainType; 
    public string Name; //任务名
    public string Icon; //任务图标
    public string Target; //任务目标介绍
    public string Intro; //任务内容
    public uint[] targetValue;  //目标值
    
    public uint[] rewardType;   //奖励类型
    public uint[] RewardID; //奖励子项类型
    public uint[] RewardValue;  //奖励子项值
    public bool CanQuit;    //是否可以放弃
    public uint rewardCount;    //奖励个数
    /// <summary>
    /// Created at declaration, so it is empty rather than null even when a constructor gets null or
    /// the row has no rewards.
    /// </summary>
    public List<RewardElemInfo> rewardList = new List<RewardElemInfo>();

    public uint guideID;    //开始操作引导ID
    public uint EndGuide;    //完成任务引导ID
    public uint act_tagID;    //完成任务跳转的界面
    public uint open_Bmw;    //是否打开BMW
    /// <summary>
    /// This is derived from guideID, and it is true whenever a start guide is set.
    /// </summary>
    public bool needGuide;  //是否需要操作
    public bool needShowEffect; //是否显示头顶特效
    /// <summary>
    /// Any nonzero First value makes this true.
    /// </summary>
    public bool first;  //一键任务优先级
    /// <summary>
    /// Passing null returns at once, leaving all numbers zero, all flags false, and all arrays and
    /// strings null.
    /// </summary>
    public TaskConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
        {
            return;
        }
        else
        {
            string strTemp = string.Empty;
            if (xe.HasAttribute("ID"))
            {
                ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
            }
            if (xe.HasAttribute("Next_ID"))
            {
                NextID = XmlConvert.ToUInt32(xe.GetAttribute("Next_ID"));
            }
            if (xe.HasAttribute("MainType"))
            {
                this.MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
            }
            // Without Target_Value, targetValue stays null on this path.
            if (xe.HasAttribute("Target_Value"))
            {
                strTemp = xe.GetAttribute("Target_Value");

                // For example, "10|20" becomes [10,20].
                targetValue = CommonFunction.Split<uint>(strTemp, '|').ToArray();
            }

            if (xe.HasAttribute("Guide"))
            {
                guideID = XmlConvert.ToUInt32(xe.GetAttribute("Guide"));
            }
            if (xe.HasAttribute("EndGuide"))
            {
                EndGuide = XmlConvert.ToUInt32(xe.GetAttribute("EndGuide"));
            }
            if (xe.HasAttribute("EndCamp"))
            {
                // The EndCamp attribute is read into act_tagID.
                act_tagID = XmlConvert.ToUInt32(xe.GetAttribute("EndCamp"));
            }
            if (xe.HasAttribute("EndBmw"))
            {
                open_Bmw = XmlConvert.ToUInt32(xe.GetAttribute("EndBmw"));
            }
            if (xe.HasAttribute("Can_Quit"))
            {
                // Any nonzero number counts as true, so "2" also allows quitting. A missing
                // attribute leaves it false.
                CanQuit = XmlConvert.ToUInt32(xe.GetAttribute("Can_Quit")) == 0 ? false : true;
            }
            if (xe.HasAttribute("First"))
            {
                first = XmlConvert.ToUInt32(xe.GetAttribute("First")) == 0 ? false : true;
            }
            if (xe.HasAttribute("AlertFlag"))
            {
                // Same rule: AlertFlag "0" or absent means no effect is shown, and any other
                // number shows it.
                needShowEffect = XmlConvert.ToUInt32(xe.GetAttribute("AlertFlag")) == 0 ? false : true;
            }
            // Runs after Guide is read, so an absent Guide gives guideID 0 and needGuide false.
            needGuide = (guideID == 0 ? false : true);

            if (xe.HasAttribute("Reward_Type"))
            {
                strTemp = xe.GetAttribute("Reward_Type");
                // Each reward column is split on '|' into a uint array, and the three arrays are
                // later read by the same index.
                rewardType = CommonFunction.Split<uint>(strTemp, '|').ToArray();
            }
            if (xe.HasAttribute("Reward_ID"))
            {
                strTemp = xe.GetAttribute("Reward_ID");
                RewardID = CommonFunction.Split<uint>(strTemp, '|').ToArray();
            }
            if (xe.HasAttribute("Reward_Value"))
            {
                strTemp = xe.GetAttribute("Reward_Value");
                RewardValue = CommonFunction.Split<uint>(strTemp, '|').ToArray();
            }
            if (xe.HasAttribute("Name"))
            {
                Name = xe.GetAttribute("Name");
            }
            if (xe.HasAttribute("Icon"))
            {
                Icon = xe.GetAttribute("Icon");
            }
            if (xe.HasAttribute("Intro"))
            {
                // The Intro attribute feeds Target and the Story attribute feeds Intro. The names
                // are swapped on purpose here.
                Target = xe.GetAttribute("Intro");
                // The C# literal "\\n" is a backslash followed by n, so escaped line breaks
                // written in the attribute become real ones. Story gets the same treatment below.
                Target = Target.Replace("\\n", "\n");
            }
            if (xe.HasAttribute("Story"))
            {
                Intro = xe.GetAttribute("Story");
                Intro = Intro.Replace("\\n", "\n");
            }
            // The reward count is the length of the type list. RewardID and RewardValue must have
            // at least as many entries.
            rewardCount = rewardType == null ? 0 : (uint)rewardType.Length;
            if (rewardCount > 0)
            {
                for (int i = 0; i < rewardCount; i++)
                {
                    RewardElemInfo info = new RewardElemInfo(rewardType[i], RewardID[i], RewardValue[i]);
                    // Keeps the display string for the reward value next to the raw value.
                    info.value_str = AwardTool.ChangeWan(info.value);
                    rewardList.Add(info);
                }
            }
        }
    }
    /// <summary>
    /// Every attribute is required here, and a missing number throws from uint.Parse.
    /// </summary>
    public TaskConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
        {
            return;
        }
        else
        {
            string strTemp = string.Empty;
            ID = uint.Parse(xe.GetAttribute("ID"));

            NextID = uint.Parse(xe.GetAttribute("Next_ID"));

            this.MainType = uint.Parse(xe.GetAttribute("MainType"));

            strTemp = xe.GetAttribute("Target_Value");

            targetValue = CommonFunction.Split<uint>(strTemp, '|').ToArray();

            guideID = uint.Parse(xe.GetAttribute("Guide"));

            EndGuide = uint.Parse(xe.GetAttribute("EndGuide"));

            act_tagID = uint.Parse(xe.GetAttribute("EndCamp"));

            open_Bmw = uint.Parse(xe.GetAttribute("EndBmw"));

                // Same nonzero-means-true rule as the XmlElement constructor, applied to CanQuit,
                // first and needShowEffect.
                CanQuit = uint.Parse(xe.GetAttribute("Can_Quit")) == 0 ? false : true;

            first = uint.Parse(xe.GetAttribute("First")) == 0 ? false : true;

            needShowEffect = uint.Parse(xe.GetAttribute("AlertFlag")) == 0 ? false : true;
            
            needGuide = (guideID == 0 ? false : true);

            strTemp = xe.GetAttribute("Reward_Type");
            rewardType = CommonFunction.Split<uint>(strTemp, '|').ToArray();

            strTemp = xe.GetAttribute("Reward_ID");
            RewardID = CommonFunction.Split<uint>(strTemp, '|').ToArray();

            strTemp = xe.GetAttribute("Reward_Value");
            RewardValue = CommonFunction.Split<uint>(strTemp, '|').ToArray();

            Name = xe.GetAttribute("Name");

            Icon = xe.GetAttribute("Icon");

            Target = xe.GetAttribute("Intro");
            Target = Target.Replace("\\n", "\n");

            Intro = xe.GetAttribute("Story");
            Intro = Intro.Replace("\\n", "\n");
            // The same positional rule applies: each type needs a matching ID and value.
            rewardCount = (uint)rewardType.Length;
            if (rewardCount > 0)
            {
                for (int i = 0; i < rewardCount; i++)
                {
                    RewardElemInfo info = new RewardElemInfo(rewardType[i], RewardID[i], RewardValue[i]);
                    info.value_str = AwardTool.ChangeWan(info.value);
                    rewardList.Add(info);
                }
            }
        }
    }
}
