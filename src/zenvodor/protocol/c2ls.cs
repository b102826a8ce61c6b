using Net;
using zenvodor.app.unit;

namespace zenvodor.protocol.c2ls
{
    /// <summary>
    /// Asks for the account's characters; only the header.
    /// </summary>
    public class ReqCharacterList : PackBaseCTS
    {
        public ReqCharacterList()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_CHARACTER_LIST);
        }
    }

    /// <summary>
    /// Creates a character from char_data (name slot, avatar, type, channel).
    /// </summary>
    public class ReqCreateCharacter : PackBaseCTS
    {
        public CharacterCreationParam char_data = new CharacterCreationParam();

        public ReqCreateCharacter()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER);
        }

        public override byte[] ToBin()
        {
            ByteArray bytes = new ByteArray();
            bytes.Put(base.ToBin());
            bytes.Put(char_data.ToBin());
            return bytes.GetData();
        }
    }
}
