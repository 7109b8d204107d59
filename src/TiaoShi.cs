/*
 * Collects Unity log messages into one string while enabled and, when Log is set, shows it in a
 * scrollable GUI panel.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class TiaoShi : MonoBehaviour
{
	string m_logs;
	
	
	public bool Log;
	
	internal void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
	}
	
	internal void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}
	
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Only the message text is kept, one per line.
		m_logs = m_logs + logString + "\n";
	}
	
	Vector2 m_scroll;
	internal void OnGUI()
	{
		if (!Log)
		{
			return;
		}
		m_scroll = GUILayout.BeginScrollView(m_scroll);
		GUILayout.Label(m_logs);
		GUILayout.EndScrollView();
	}
}
