/*
 * Shows one customer's name and total step count: BingData starts a coroutine that waits on a
 * MysqlData select of those two customer columns by id, then splits the first SelectTable row on
 * '|' into both labels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 个人数据：名字和总步数
public class GeRenShuJu : MonoBehaviour
{
	public Text UserName;
	public Text StepCount;

	private enum cols
	{
		name,
		total_step_count
	}

	public void BingData(string id, int type)
	{
		StartCoroutine(StartBingData(id));
	}

	IEnumerator StartBingData(string id)
	{
		string _cols = string.Format("{0}~{1}", cols.name.ToString(), cols.total_step_count.ToString());
		yield return StartCoroutine(MysqlData.MySqlSelect(GbValue.WSIP, "customer", _cols.Replace('~', ','), _cols, "id", "=", id, "个人数据"));
		ArrayList GeRen = MysqlData.SelectTable;
		UserName.text = GeRen[0].ToString().Split('|')[0];
		StepCount.text = GeRen[0].ToString().Split('|')[1];
	}
}
