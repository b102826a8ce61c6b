using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Orders fleet chat history oldest first, so the batch can go in front of the live messages.
/// </summary>
public class GuildChatInfoSort : IComparer<CarBandChatTxtInfo>
{
    public int Compare(CarBandChatTxtInfo x, CarBandChatTxtInfo y)
    {
        return x.send_time.CompareTo(y.send_time);
    }
}
