/*
 * Draws, when m_IsShow is on, a scrollbar that writes Time.timeScale on every GUI pass and an
 * auto-drive toggle; other code reads both through the instance Awake stores.
 */
using UnityEngine;

public class DebugTimeScale : MonoBehaviour {

	private static DebugTimeScale m_Instance;

	public bool 	m_IsShow = false;
	public bool 	m_AutoDrive = false;
	public float 	m_TimeScale = 1.0f;

	public static DebugTimeScale Singleton(){
		return m_Instance;
	}

	void Awake()
	{
		m_Instance = this;
	}

	void OnGUI()
	{
		if (m_IsShow)
		{
			m_TimeScale = UnityEngine.GUI.HorizontalScrollbar(new UnityEngine.Rect(25, 25, 200, 30), m_TimeScale, 1.0f, 1.0f, 5f);
			Time.timeScale = m_TimeScale;

			m_AutoDrive = UnityEngine.GUI.Toggle(new UnityEngine.Rect(25, 60, 100, 30), m_AutoDrive, "Auto Drive");
		}
	}
}
