/*
 * Rebuilds the team event list for the logged-in customer. After a short delay it queries every
 * match of the customer's group, clears the old list items and map thumbnails, and creates one
 * Item and one Map per row, each named DiTu_ plus the match id. MainMove on MapFather's parent is
 * off while the children change and is then reset with SetFenYe(0).
 */
#region Using
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Settings;
using System.Collections.Generic;
#endregion


public class TuanDuiSaiShiShuJi : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /*团队赛事子项*/
    public GameObject Item;
    public GameObject Map;
    public GameObject MapFather;

    public void BingData()
    {
        StartCoroutine(StartBingData());
    }
    private enum cols
    {
        name,
        map_id,
        id
    };
    private IEnumerator StartBingData()
    {

        #region  团队赛事
        long customerId;
        // A missing or non-numeric PlayerPrefs id gives 0.
        long.TryParse(PlayerPrefs.GetString("id"), out customerId);
        // Returns one row per match of the customer's group, with name, map_id and id in that
        // order.
        string sql = string.Format("SELECT m.`name`,m.map_id,m.id FROM customer as cs left join `group` as gr on cs.group_id=gr.id  left join groupmatch as gm on cs.group_id=gm.group_id left join `match` as m on gm.match_id=m.id where cs.id=" + customerId);
        string _cols = string.Format("{0}~{1}~{2}", cols.name.ToString(), cols.map_id.ToString(),cols.id.ToString());
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP, _cols, sql));
        ArrayList TuanDuiSaiShi = MysqlData.SelectTable;

        #region 清空原有的图片和文字
        if (transform.childCount != 0)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop and every old child is reached.
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject.DestroyObject(transform.GetChild(i).gameObject);
            }

        }

        if (MapFather.transform.childCount != 0)
        {
            for (int i = 0; i < MapFather.transform.childCount; i++)
            {
                GameObject.DestroyObject(MapFather.transform.GetChild(i).gameObject);
            }
        }
        MapFather.transform.parent.GetComponent<MainMove>().enabled = false;
        #endregion
        for (int i = 0; i < TuanDuiSaiShi.Count; i++)
        {
            string name = TuanDuiSaiShi[i].ToString().Split('|')[0];
            GameObject saiShi = Instantiate(Item);
            saiShi.transform.parent = transform;
            saiShi.transform.localScale = new Vector3(1, 1, 1);
            saiShi.transform.Find("LeXingTeam_TuanDuiSaiShi_Name").GetComponent<Text>().text = name;
            saiShi.transform.Find("LeXingTeam_TuanDuiSaiShi_Name").GetComponent<Text>().name = "DiTu_" + TuanDuiSaiShi[i].ToString().Split('|')[2];
            GameObject MapItem = Instantiate(Map);
            MapItem.transform.parent = MapFather.transform;
            MapItem.transform.localScale = new Vector3(1, 1, 1);
            MapItem.name ="DiTu_"+ TuanDuiSaiShi[i].ToString().Split('|')[2];
            // The sprite path uses the third field, which is the match id, not map_id.
            MapItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("Min_Map/" + "Map_" + TuanDuiSaiShi[i].ToString().Split('|')[2]);
        }
        MapFather.transform.parent.GetComponent<MainMove>().enabled = true;
        // After this wait the old children are gone, so SetFenYe(0) sees only the new map items.
        yield return new WaitForSeconds(0.1f);
        MapFather.transform.parent.GetComponent<MainMove>().SetFenYe(0);
        #endregion
        StopCoroutine(StartBingData());
    }
}
