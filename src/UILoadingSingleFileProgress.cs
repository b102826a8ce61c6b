/*
 * Shows one file's download progress on a slider and hides itself when that file finishes. Both
 * steps are driven by two fight events that are registered while the panel is enabled.
 */
using UnityEngine;

public class UILoadingSingleFileProgress : UIBase
{
	// Fields
	public UILabel m_HitLabel;
	public UISlider m_Progress;
	
	private void Start()
	{
	}
	
	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);
	}
	
	private void Update()
	{
	}
	
	private void OnEnable()
	{
		base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_FINISH, new RegistFunction(this.DoneDownload));
		base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_PROGRESS, new RegistFunction(this.DownloadProgressChanged));
	}
	
	private void OnDisable()
	{
		base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_FINISH, new RegistFunction(this.DoneDownload));
		base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_ONE_FILE_PROGRESS, new RegistFunction(this.DownloadProgressChanged));
	}
	
	private object DownloadProgressChanged(object arg)
	{
		// The argument must be a boxed int percent, since unboxing any other type throws. For
		// example, 45 sets the slider to 0.45.
		int vProgress = (int)arg;
		m_Progress.value = vProgress / 100.0f;
		return null;
	}
	
	private object DoneDownload(object arg)
	{
		// The panel hides itself by a literal name, so the UI must be registered as
		// UILoadingSingleFileProgress.
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UILoadingSingleFileProgress");
		return null;
	}
}
