using UnityEngine;

/// <summary>
/// One per race scene: keeps the skid mark segments of all wheels in a ring buffer of m_MaxMarks
/// quads. AddSkidMark returns the index of the new mark, which the wheel passes back as LastIndex
/// to chain the next segment to it (-1 starts a new trail).
/// </summary>
public class GameCarSkidmarks : MonoBehaviour
{
    public int m_MaxMarks = 512;
    public float m_MarkWidth = 0.35f;

    public class MarkSection
    {
        public Vector3 Pos;
        public Vector3 Normal;
        public float Intensity;
        public int LastIndex;
    }

    private MarkSection[] mSkidMarks;
    private int mMarkIndex;

    void Awake()
    {
        mSkidMarks = new MarkSection[m_MaxMarks];
        for (int i = 0; i < m_MaxMarks; i++)
        {
            mSkidMarks[i] = new MarkSection();
        }
    }

    public int AddSkidMark(Vector3 Pos, Vector3 Normal, float Intensity, int LastIndex)
    {
        if (Intensity > 1f)
        {
            Intensity = 1f;
        }
        if (Intensity < 0f)
        {
            return -1;
        }
        MarkSection Current = mSkidMarks[mMarkIndex % m_MaxMarks];
        Current.Pos = Pos + Normal * 0.02f;
        Current.Normal = Normal;
        Current.Intensity = Intensity;
        Current.LastIndex = LastIndex;
        int CurrentIndex = mMarkIndex % m_MaxMarks;
        mMarkIndex++;
        return CurrentIndex;
    }

    public MarkSection GetMark(int Index)
    {
        return mSkidMarks[Index];
    }
}
