/*
 * Fetches the database server's current time when the scene starts and keeps it in the static
 * ServiceTime for other scripts.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Settings
{
	// 启动脚本：取服务器时间
	public class Init : MonoBehaviour
	{
		public static DateTime ServiceTime;

		IEnumerator Start()
		{
			yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP, "now", "select now() as now", "服务器时间"));
			// The first field of the first row is the time text; scripts that read ServiceTime
			// before this runs get default(DateTime).
			ServiceTime = DateTime.Parse(MysqlData.SelectTable[0].ToString().Split('|')[0]);
		}
	}
}
