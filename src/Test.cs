/*
 * Draws one customer's daily chart up to the server date. cType 0 and 1 cover the last seven days
 * of steps or distance, and cType 2 covers the current month of steps. Old points are removed, and
 * each day becomes a Point scaled into Width by Height.
 */
using Settings;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// 曲线图：cType 0 一周步数，1 一周里程，2 当月步数
public class Test : MonoBehaviour
{
	public string id;
	public int cType;
	// 每天一个点
	public GameObject Point;
	public float Width;
	public float Height;

	private enum cols
	{
		step_date,
		step_count,
		distance
	}

	IEnumerator Start()
	{
		DateTime end = Init.ServiceTime.Date;
		// AddDays(1 - Day) goes back to the 1st; on the 15th that is -14 days. -6 gives seven days
		// including today.
		DateTime start = cType == 2 ? end.AddDays(1 - end.Day) : end.AddDays(-6);
		string item = cType == 1 ? cols.distance.ToString() : cols.step_count.ToString();
		string values = id + "," + start.ToString("yyyy-MM-dd") + "," + end.ToString("yyyy-MM-dd");
		// Conditions pair by position: customer_id = id, step_date >= start, step_date <= end.
		yield return StartCoroutine(MysqlData.MySqlSelect(GbValue.WSIP, "step_record", cols.step_date + "," + item, cols.step_date + "~" + item, "customer_id,step_date,step_date", "=,>=,<=", values, "曲线图"));
		ArrayList JiLu = MysqlData.SelectTable;

		for (int i = 0; i < transform.childCount; i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
		int days = (end - start).Days + 1;
		int[] value = new int[days];
		foreach (string row in JiLu)
		{
			// Rows read "date|value|". The date's offset from start picks the slot, and days
			// without a row stay 0.
			value[(DateTime.Parse(row.Split('|')[0]).Date - start).Days] = Int32.Parse(row.Split('|')[1]);
		}
		// The floor of 1 avoids dividing by zero when every day is 0.
		int max = Math.Max(1, value.Max());
		for (int i = 0; i < days; i++)
		{
			GameObject point = Instantiate(Point);
			point.transform.parent = transform;
			point.name = start.AddDays(i).ToString("MM-dd");
			// Math.Max keeps a one-day month, where days - 1 is 0, from dividing by zero.
			point.transform.localPosition = new Vector3(Width * i / Math.Max(1, days - 1), Height * value[i] / max, 0);
			point.GetComponent<Text>().text = value[i].ToString();
		}
	}
}
