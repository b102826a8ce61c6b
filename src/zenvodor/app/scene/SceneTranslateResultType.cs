namespace zenvodor.app.scene
{

	//场景转场结果类型
	public enum SceneTranslateResultType : byte
	{
		SCENE_TRANSLATE_RESULT_NONE = 0, // 无
		/// <summary>
		/// Implicit values 1 to 3 follow NONE, so reordering changes the codes.
		/// </summary>
		SCENE_TRANSLATE_RESULT_BLOOD_PROP,// 扣血比例
		SCENE_TRANSLATE_RESULT_BLOOD_VALUE,// 扣血值
		SCENE_TRANSLATE_RESULT_HERO_ENTER_BUILD,// 进建筑物
	};
}
