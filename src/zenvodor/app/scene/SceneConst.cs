namespace zenvodor.app.scene {
    public enum CarOPType
    {
        eINVALID_OP_TYPE = 0,
        eTURN_DIRECTION = 1, //转向
        eDIRIFT = 2, //开始漂移
        eDIRIFT_STOP = 3, //漂移结束
        eCOLLIDE = 4, //撞车
        /// <summary>
        /// Levels 1–3 are consecutive so a level can be added to the level-1 code; ending a boost
        /// is sent as its own STOP code.
        /// </summary>
        eTRIGGER_N2_LEVEL_1 = 5, //氮气加速
        eTRIGGER_N2_LEVEL_2 = 6,
        eTRIGGER_N2_LEVEL_3 = 7,
        eTRIGGER_N2_STOP = 8, //氮气加速停止
        ePICK_UP_PVP_ITEM = 9, // 攻击道具加速
        eSUPER_SPEED_UP_1 = 10, // 超级加速
        eSUPER_SPEED_UP_2 = 11,// 超级加速
        eSUPER_SPEED_UP_STOP = 12 // 超级加速结束
    }

    // 计算进场时完成进度的类型
    public enum CalcType : byte 
    {
        eCALC_NORMAL = 0, //正常
        /// <summary>
        /// Multiple entry scales the progress made on entering.
        /// </summary>
        eCALC_MULTIPLE = 1, //多倍进场
    }
    // 计算结果是否立即完成
    public enum CalcResultAtOnce : byte
    {
        /// <summary>
        /// 0 means an error, so any nonzero value that isn't SUCCESS is also a failure.
        /// </summary>
        eCALC_AT_ONCE_ERROR = 0,
        eCALC_AT_ONCE_SUCCESS = 1, //立即完成
        eCALC_AT_ONCE_COST_FAILED = 2, //消耗不足
        eCALC_AT_ONCE_NO_TIMES = 3, //上限
        //! client-only results; values (4 to 6) are guesses
        CALC_EXCUTOR_NULL = 4,
        CALC_INS_NULL = 5,
        CalcResultAtOnceAreadyCalced = 6
    }

}
