using Net;

namespace zenvodor.protocol.c2ws
{
    /// <summary>
    /// Enters the game with the character whose char_id is char_idx.
    /// </summary>
    public class ReqEnterGame : PackBaseCTS
    {
        public uint char_idx;

        public ReqEnterGame()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_ENTERGAME);
        }

        public override byte[] ToBin()
        {
            ByteArray bytes = new ByteArray();
            bytes.Put(base.ToBin());
            bytes.Put(char_idx);
            return bytes.GetData();
        }
    }

    /// <summary>
    /// Asks to be put into the character's scene; answered by CharacterInfo and EnterScene.
    /// Only the header.
    /// </summary>
    public class EnterScene : PackBaseCTS
    {
        public EnterScene()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_ENTER_SCENE);
        }
    }
}
