/*
 * Builds each driver and honor request object and passes it to SendEvent under the ID taken from
 * its own header; ProfileDataManager reaches these methods through the static instance.
 */
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.unit;
public class ProfileNetManager : DataUserBase
{
    //构造函数
    public ProfileNetManager() { m_instance = this; }
    /// <summary>
    /// Assigned in the constructor, so instance is null until an object exists and then refers to
    /// the latest one built.
    /// </summary>
    private static ProfileNetManager m_instance = null;
    public static ProfileNetManager instance { get { return m_instance; } }

    /// <summary>
    /// 车手信息
    /// </summary>
    public void ReqDriverEntry()
    {
        ReqDriverEntry req = new ReqDriverEntry();
        SendEvent((uint)req.header, req);
    }

    /// <summary>
    /// 车手培养
    /// </summary>
    public void ReqDriverTrain()
    {
        ReqDriverTrain req = new ReqDriverTrain();
        SendEvent((uint)req.header, req);
    }

    /// <summary>
    /// 荣誉列表
    /// </summary>
    public void ReqHonorGain()
    {
        ReqHonorGain req = new ReqHonorGain();
        SendEvent((uint)req.header, req);
    }

    /// <summary>
    /// 选择荣誉
    /// </summary>
    public void ReqHonorSelected(RankHonorType type)
    {
        ReqHonorSelected req = new ReqHonorSelected();
        // The chosen type is the only field set before sending; the other requests go out with
        // default contents.
        req.select_type = type;
        SendEvent((uint)req.header, req);
    }
}
