/*
 * Refreshes a team ranking and event panel by running a chain of MySQL queries in one coroutine
 * and writing each result into the UI. BingData starts the coroutine for a match id. The coroutine
 * first removes cloned markers under xiaorens, then fills the top-ten group ranking, then the
 * event's date range and day countdown, and finally places markers at the map points nearest each
 * group's step distance. Each step reads MysqlData.SelectTable right after its query finishes, so
 * the steps must stay in this order. MapName and MatchGroup are static and keep the last match's
 * name and group-to-point pairs.
 */
using LitJson;
using Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TuanDuiPaiMing : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Each enum's member names are joined into the column list sent with a query. The member order
    /// is the order in which the code indexes the '|'-separated fields of each row.
    /// </summary>
    private enum cols
    {
        name
    };

    /*活动结束后排名*/
    public GameObject LeXingTeam_HuoDong;

    public void BingData(string id)
    {
        StartCoroutine(StartBingData(id));
    }

    public static String MapName = String.Empty;
    private IEnumerator StartBingData(string id)
    {
        /*清空小黄人*/
        ArrayList GameObjects = new ArrayList();
        // Clones are collected first and destroyed after the loop, so the child indices stay
        // stable while scanning. Markers made below are named OtherClone:..., so they are removed
        // here on the next refresh.
        for (int i = 0; i < xiaorens.transform.childCount; i++)
        {
            if (xiaorens.transform.GetChild(i).name.Contains("Clone"))
            {
                GameObjects.Add(xiaorens.transform.GetChild(i).gameObject);
            }
        }
        foreach (GameObject clone in GameObjects)
        {
            GameObject.DestroyObject(clone);
        }
        // Both markers stay hidden until the result step finds a point for them.
        xiaoren.enabled = false;
        xiaoren1.enabled = false;
        #region 排名
        // Groups are ordered by the average total_step_count of their customers. A group with no
        // customers gets 0 through ifnull, and only the first ten rows come back.
        String sql = string.Format("SELECT g.*,ifnull(m.avg_step_count,0) as avg_step_count from `group` as g left join (select sum(c.total_step_count)/count(c.id) as avg_step_count,group_id from customer as c group by group_id) as m On g.id=m.group_id order by avg_step_count desc limit 0,10");
        string _cols = string.Format("{0}", cols.name.ToString());
        yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP, _cols, sql));
        ArrayList PaiMing = MysqlData.SelectTable;
        // Row i goes into child i's Num/Text, so this object needs at least as many children as
        // rows returned, which is at most ten.
        for (int i = 0; i < PaiMing.Count; i++)
        {
            transform.GetChild(i).Find("Num").Find("Text").GetComponent<Text>().text = PaiMing[i].ToString().Split('|')[0];
        }
        #endregion
        #region 时间(活动)
        long matchId;
        // A non-numeric id leaves matchId at 0.
        long.TryParse(id, out matchId);
        string sql1 = string.Format("select m.*,ifnull(t.person_count,0) as person_count from `match` as m left join (select sum(g.person_count) as person_count,match_id from groupmatch as gm inner join `group` as g on g.id = gm.group_id group by gm.match_id) as t  on t.match_id = m.id where m.match_status>=0 and m.match_status<=1 and m.id={0}", matchId);

        string _cols1 = string.Format("{0}~{1}~{2}", cols1.start_date.ToString(), cols1.end_date.ToString(), cols1.name.ToString());
        yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP, _cols1, sql1));
        ArrayList HuoDong = MysqlData.SelectTable;
        // With no match in status 0 or 1, the coroutine ends here. The ranking stays filled and
        // both markers stay hidden, while the date, the countdown and MatchGroup keep their values
        // from the last run.
        if (HuoDong.Count == 0)
            yield break;
        MapName = HuoDong[0].ToString().Split('|')[2];
        DateTime startdate = DateTime.Parse(HuoDong[0].ToString().Split('|')[0]);
        DateTime enddate = DateTime.Parse(HuoDong[0].ToString().Split('|')[1]);
        // Month and day are not zero-padded, so month 3 day 7 prints as 3.7 after the year.
        string _startdate = startdate.Year + "." + startdate.Month + "." + startdate.Day;
        string _enddate = enddate.Year + "." + enddate.Month + "." + enddate.Day;

        LeXingTeam_HuoDong.transform.Find("LXT_HD_DateTime").GetComponent<Text>().text = _startdate + "-" + _enddate;

        #endregion
        #region 日期

        TimeSpan ts = enddate - Init.ServiceTime;
        // Counts whole days from the server time to the end date, plus one. For example, 12 days
        // and 3 hours left gives Days 12 and JLDay 13.
        int JLDay = ts.Days + 1;
        // Shows JLDay right-aligned as four digit images, putting digit i from the right into
        // LXT_HD_Day(4-i) and padding with 0. For 13, Day4 gets 3, Day3 gets 1, and Day2 and Day1
        // get 0. Digits past the fourth are not shown.
        for (int i = 0; i < 4; i++)
        {
            if (JLDay.ToString().Length > i)
            {
                LeXingTeam_HuoDong.transform.Find("LXT_HD_Day" + (4 - i).ToString()).GetComponent<Image>().sprite = Resources.Load<Sprite>("Number/" + JLDay.ToString().ToCharArray()[JLDay.ToString().Length - 1 - i].ToString());
            }
            else
            {
                LeXingTeam_HuoDong.transform.Find("LXT_HD_Day" + (4 - i).ToString()).GetComponent<Image>().sprite = Resources.Load<Sprite>("Number/" + 0);
            }
        }
        #endregion

        #region 结果
        // Only matches with status 1 give results. Groups come back in ascending step distance,
        // and the first field is the map id used by the next query.
        string sql2 = string.Format("select mp.id,gm.group_step_distance,gm.group_id,g.`name` as group_name from groupmatch as gm INNER JOIN `match` as m ON gm.match_id=m.id INNER JOIN `group` as g ON g.id=gm.group_id INNER JOIN `map` as mp ON m.map_id=mp.id where m.match_status=1 and m.id={0} order by gm.group_step_distance asc", matchId);
        string _cols3 = string.Format("{0}~{1}~{2}~{3}", cols3.id.ToString(), cols3.group_step_distance.ToString(), cols3.group_id.ToString(), cols3.group_name.ToString());
        yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP, _cols3, sql2));
        ArrayList Match = MysqlData.SelectTable;
        if (Match.Count > 0)
        {
            MatchGroup = new ArrayList();
            // Points come back largest distance first, which the pair search below relies on.
            string sql3 = string.Format("select * from map_points where map_id=" + Match[0].ToString().Split('|')[0] + " order by distance desc");
            string _cols4 = string.Format("{0}~{1}", cols4.point_name.ToString(), cols4.distance.ToString());
            yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP, _cols4, sql3));
            ArrayList points = MysqlData.SelectTable;
            for (int i = 0; i < Match.Count; i++)
            {
                int distance = Int32.Parse(Match[i].ToString().Split('|')[1]);
                // Looks for adjacent points j and j+1 with point >= distance >= point1 and takes
                // the nearer one, with ties going to point j. For example, points 1000, 600, 200
                // and distance 700 give gaps of 300 and 100, so the 600 point's name is used. A
                // distance above the first point or below the last adds no entry, and fewer than
                // two points add none at all.
                for (int j = 0; j < points.Count; j++)
                {
                    int point = Int32.Parse(points[j].ToString().Split('|')[1]);
                    int point1 = 0;
                    if (j < points.Count - 1)
                    {
                        point1 = Int32.Parse(points[j + 1].ToString().Split('|')[1]);
                    }
                    else
                    {
                        break;
                    }
                    if (distance <= point && distance >= point1)
                    {
                        int _point = Math.Abs(distance - point);
                        int _point1 = Math.Abs(distance - point1);
                        if (Math.Min(_point, _point1) == _point)
                        {
                            // Each entry has the form group_name|point_name.
                            MatchGroup.Add(Match[i].ToString().Split('|')[3] + "|" + points[j].ToString().Split('|')[0]);
                        }
                        else
                        {
                            MatchGroup.Add(Match[i].ToString().Split('|')[3] + "|" + points[j + 1].ToString().Split('|')[0]);
                        }
                        break;
                    }
                }
            }
            string name = string.Empty;
            foreach (string item in MatchGroup)
            {
                // The group equal to TuanDuiChengYuanShuJi.GroupName moves xiaoren beside that
                // point's 名字_ object, offset to the right. Setting name also renames the marker's
                // GameObject.
                if (TuanDuiChengYuanShuJi.GroupName.Equals(item.Split('|')[0]))
                {
                    xiaoren.enabled = true;
                    xiaoren.name = "My:" + item.Split('|')[1];
                    xiaoren.transform.position = GameObject.Find("名字_" + item.Split('|')[1]).transform.position + new Vector3(0.2f, -0.3f, 0);
                }
                else
                {
                    // The first other group's point becomes the one xiaoren1 marks, and other
                    // groups at that same point reuse xiaoren1. Each group at any other point gets
                    // a fresh copy, so several groups at one such point stack copies in the same
                    // place.
                    if (name == string.Empty)
                    {
                        name = item.Split('|')[1];
                    }
                    if (name.Equals(item.Split('|')[1]))
                    {
                        xiaoren1.enabled = true;
                        xiaoren1.name = "Other:" + item.Split('|')[1];
                        xiaoren1.transform.position = GameObject.Find("名字_" + item.Split('|')[1]).transform.position + new Vector3(-0.2f, -0.3f, 0);
                    }
                    else
                    {
                        Image newXiaoren = Instantiate(xiaoren1);
                        // The copy goes under xiaoren1's parent with its scale copied over. The
                        // Clone in its name lets the next refresh find and destroy it.
                        newXiaoren.transform.parent = xiaoren1.transform.parent;
                        newXiaoren.transform.localScale = xiaoren1.transform.localScale;

                        newXiaoren.enabled = true;
                        newXiaoren.name = "OtherClone:" + item.Split('|')[1];
                        newXiaoren.transform.position = GameObject.Find("名字_" + item.Split('|')[1]).transform.position + new Vector3(-0.2f, -0.3f, 0);
                    }
                }
            }
        }
        else
        {
            // MatchGroup is not reset here and keeps its previous contents.
            xiaoren.enabled = false;
            xiaoren1.enabled = false;
        }
        StopCoroutine(StartBingData(id));
        #endregion
    }
    private enum cols1
    {
        start_date,
        end_date,
        name
    };
    private enum cols3
    {
        id,
        group_step_distance,
        group_id,
        group_name
    };
    private enum cols4
    {
        point_name,
        distance
    };

    /// <summary>
    /// Assigned only when status-1 results exist, and holds the group_name|point_name strings from
    /// that run.
    /// </summary>
    public static ArrayList MatchGroup;
    public GameObject xiaorens;
    public Image xiaoren;
    public Image xiaoren1;
}
