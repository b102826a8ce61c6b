/*
 * Reversibly encodes numbers with keys chosen at random by InitEncrypt. Floats are shifted by
 * adding a random offset. Integers are bitwise complemented and rotated right by a random count,
 * and ConvertOut complements and rotates left to restore them. Signed and 64-bit overloads reuse
 * the unsigned ones. Values encoded before InitEncrypt, or before a second call, decode wrongly
 * afterward because the keys change.
 */
using UnityEngine;

public class KeyEncrypt
{	
	private static int RandomAddEncrypt=9527;
	private static float RandomAddEncryptFloat=9527.456f;
	private	static int RandomMoveEncrypt=5;
	
	/// <summary>
	/// 对所有加解密参数进行一个初始化
	/// </summary>
	public static void InitEncrypt()
	{
		// Range with int arguments excludes its upper bound, so the float offset runs from 8000 to
		// just under 10000 and the rotation from 3 to 15 bits.
		RandomAddEncrypt=UnityEngine.Random.Range(6,10000);
		RandomAddEncryptFloat=UnityEngine.Random.Range(80000000,100000000)/10000f;
		
		RandomMoveEncrypt=UnityEngine.Random.Range(3,16);
	}
	#region Key加密的一些方法
	public static float ConvertIn(float Key)
	{
		Key +=RandomAddEncryptFloat;
		return Key;
	}
	
	public static float ConvertOut(float Key)
	{
		Key -=RandomAddEncryptFloat;
		return Key;
	}
	
	public static int ConvertIn(int Key)
	{
		return (int)ConvertIn((uint)Key);
	}
	
	public static int ConvertOut(int Key)
	{
		return (int)ConvertOut((uint)Key);
	}	
	
	public static uint ConvertIn(uint Key)
	{
			// uint.MaxValue - Key equals ~Key. With a shift of 4, Key 1 becomes 0xFFFFFFFE and
			// then 0xEFFFFFFF, which ConvertOut turns back into 1.
			return ((uint.MaxValue-Key)<<(32-RandomMoveEncrypt)) | ((uint.MaxValue-Key)>>RandomMoveEncrypt);
	}
	
	public static uint ConvertOut(uint Key)
	{
			return ((uint.MaxValue-Key)>>(32-RandomMoveEncrypt)) | ((uint.MaxValue-Key)<<RandomMoveEncrypt);
	}
	
	public static ulong ConvertIn(ulong Key)
	{
		return ((ulong.MaxValue-Key)<<(64-RandomMoveEncrypt)) | ((ulong.MaxValue-Key)>>RandomMoveEncrypt);
	}
	
	public static ulong ConvertOut(ulong Key)
	{
		return ((ulong.MaxValue-Key)>>(64-RandomMoveEncrypt)) | ((ulong.MaxValue-Key)<<RandomMoveEncrypt);
	}
	
	public static long ConvertIn(long Key)
	{
		return (long)ConvertIn((ulong)Key);
	}
	
	public static long ConvertOut(long Key)
	{
		return (long)ConvertOut((ulong)Key);
	}
	#endregion
}
