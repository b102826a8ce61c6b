/*
 * Character flag values and gender kinds.
 */
namespace zenvodor.app.unit
{

	//战局结算设置标志
	public enum CharacterFlags 
	{
		//普通		
		CHARACTER_FLAG_NONE		= 0,
		//已经进入过游戏
		CHARACTER_FLAG_ENTERED_GAME	= 1,
	};

	//性别类型
	public enum CharacterType
	{
		CHARACTER_TYPE_INVALID = 0,
		//男人
		CHARACTER_TYPE_MALE = 1,
		//女人
		CHARACTER_TYPE_FEMALE = 2,

		/// <summary>
		/// Shares 2 with FEMALE as the count of genders, so casting 2 cannot tell them apart.
		/// </summary>
		CHARACTER_TYPE_NUM = 2,
	};
}
