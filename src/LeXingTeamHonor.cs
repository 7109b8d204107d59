/*
 * Fills a team-name label for the stored member: BingData starts a coroutine that runs a query
 * through MysqlData.MySqlExecuteQuery, waits for it to finish, then reads the shared
 * MysqlData.SelectTable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeXingTeamHonor : MonoBehaviour {
    	/// <summary>
    	/// Member names are the keys read from each returned row, so renaming them changes which
    	/// fields are looked up.
    	/// </summary>
    	private enum cols{
		id,
		name,
		name1				
	}
	public GameObject Item;
	public Text _TeamName;

	// Use this for initialization
	void Start () {
			
	}
	public void BingData	(){
		StartCoroutine(StartBingData());
	}	
	
	IEnumerator StartBingData()
	{
		long memberId;
		// If the stored id is missing or not a number, TryParse leaves memberId at 0.
		long.TryParse(PlayerPrefs.GetString("id"), out memberId);
		string sql=string.Format("SELECT cs1.id,cs1.`name`,gr.`name` FROM customer as cs left join customer as cs1 on cs.group_id=cs1.group_id left join `group` as gr on cs.group_id=gr.id where cs.id="+memberId+" and cs.`name`!=cs1.`name`");
		// Produces "id~name~name1", the tilde-separated key list that MySqlExecuteQuery splits.
		string _cols=string.Format("{0}~{1}~{2}",cols.id.ToString(),cols.name.ToString(),cols.name1.ToString());
		yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP,_cols, sql));
		ArrayList ChengYuan=MysqlData.SelectTable;
		// Each row reads as "id|name|name1|", so index 2 is the third column; with no rows the
		// label keeps its current text.
		if (ChengYuan.Count > 0)
			_TeamName.text=ChengYuan[0].ToString().Split('|')[2];
		StopCoroutine(StartBingData());
	}

	void OnGUI () {
		
	}
}
