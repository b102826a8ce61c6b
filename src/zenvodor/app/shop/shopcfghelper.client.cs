namespace zenvodor.app.shop{
	public enum ShopError
	{
		/// <summary>
		/// 0 means no error; any non-zero code is a failure.
		/// </summary>
		SHOPERROR_NONE = 0,
		SHOPERROR_BAD_ARGUMENT	= 1,
		SHOPERROR_NOT_ENOUGH_MONEY = 2,
		//! client-only: not enough energy; value is a guess
		SHOP_ERROR_NO_ENERGY = 3,

	};

	//商店交易类型
	public enum ShopType
	{
		SHOPTYPE_NULL	             = 0,  //空的商店交易
		SHOPTYPE_CAR_MALL            = 1,
		SHOPTYPE_GIRL_MALL           = 2
	};

        // ! 神秘商店刷新池
	public enum ShopPoolType
	{
	        MYSTIC_SHOP_POOL_COMMON	  = 0,
		MYSTIC_SHOP_POOL_SPECIAL	  = 1
	};

	// 兑换物品的商店
	public enum ExchangeShopType 
	{
		//没有类型 无效状态
		EXHANGE_SHOPTYPE_NULL 		= 	0,
		//!! 体力货币
		EXHANGE_SHOPTYPE_FIGHT_TIME		=	1, 
		//!! 铜钱
		EXHANGE_SHOPTYPE_COPPER		=	4,
	};

	//兑换交易物品
	public struct ExchangeOjbectDB
	{
		/// <summary>
		/// Identifies the entry; the fields below pair a price in one currency with a gain of some
		/// type.
		/// </summary>
		uint object_idx;
		//!! 需要的货币类型
		uint buy_type;
		//!! 需要的货币数量
		uint buy_count;
		//!! 获得的物品类型
		uint gain_type;
		//!! 获得<物品，货币类型>的数量
		uint gain_count;
	};

	public enum ShopCount
	{
	        MAX_SHOP_REQUIREMENT_COUNT			= 3
	};

	public enum ShopCountType
	{
	         SHOP_COUNT_ID_TYPE                  = 0,
	         SHOP_COUNT_RESET_ID_TYPE     = 1, //!! 这个ID 是存放已经领取过的次数的ID
	         //! client-only: fleet shop counts; value is a guess
	         COUNT_TYPE_FLEET             = 2
	};

    public enum PyhiscalOptResultType
    {
        /// <summary>
        /// 0 is failure and 1 success; 2 and 3 are specific reasons a stamina purchase failed.
        /// </summary>
        Pyhiscal_Opt_Fail                 = 0,
        Pyhiscal_Opt_Succ                 = 1,
        Pyhiscal_Opt_Buy_Gold_Not_Enough  = 2,  //!! 购买体力时，金币不足
        Pyhiscal_Opt_Buy_Too_Many         = 3,  //!! 体力数量超了
        //! client-only results; values are guesses
        ERROR_BEMAX                       = 4,
        ERROR_GET_ALLREADY                = 5,
    };
}
