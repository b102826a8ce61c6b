/*
 * Byte-backed movement state, over at 0 and in progress at 1; MOVE_FLAG_TYPE_MAX is implicitly 2
 * and counts the two states.
 */
namespace zenvodor.app.scene
{

	public enum MoveFlag : byte
	{
		//移动已经结束
		MOVE_FLAG_TYPE_OVER = 0,	
		//^^移动已经正在进行中
		MOVE_FLAG_TYPE_ING, 	
		//移动的类型数量
		MOVE_FLAG_TYPE_MAX  	
	};
}
