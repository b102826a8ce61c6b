using UnityEngine;
using static zenvodor.protocol.ss2c;

/// <summary>
/// One chat line: the sender part and the text part, each in its colour. ChatDataManager.fillItem
/// sets the parts; setChatInfo fills them from a message and shows them on the label.
/// </summary>
public class ChatItem : MonoBehaviour
{
    public UILabel m_label;

    public string nameColor = string.Empty;
    public string infoColor = string.Empty;
    public string nameText = string.Empty;
    public string text = string.Empty;

    public void setChatInfo(ChatInfo info, bool isNotice = false)
    {
        ChatDataManager.fillItem(this, info, isNotice);
        if (m_label != null)
        {
            m_label.text = nameColor + nameText + "[-]" + infoColor + text + "[-]";
        }
    }
}
