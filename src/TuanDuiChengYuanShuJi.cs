/*
 * Loads the current customer's group-mates from a MySQL query run in a coroutine, rebuilds one
 * child item per member under this transform, and shows the group name and a square-cropped group
 * image. BingData starts StartBingData, which waits for the query and then reads each row from
 * MysqlData.SelectTable as a '|'-separated string in the order id, name, group name, photo. The
 * first row's photo path goes to GetWebImage. That method either downloads the image and saves its
 * bytes and crop through GbValue, or rebuilds the sprite from that saved data when the URL matches
 * the one stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 团队信息
public class TuanDuiChengYuanShuJi : MonoBehaviour
{
	//成员的名字
    public GameObject Item; 
    //所属的组的名字
    public Text TeamName;

    public Image photo;
    // 组名
    public static string GroupName = string.Empty;

    /// <summary>
    /// The order matches the SELECT list and the '|' field order of each result row; name1 holds
    /// the group name.
    /// </summary>
    enum cols
    {
        id,
        name,
        name1,
        photo,
    }

    void Start ()
	{	      
	}

    public void BingData()
    {
        StartCoroutine(StartBingData());
    }

    IEnumerator StartBingData()
    {
        // 获取成员所属组的名称，select所有成员的id，name，选择id,查询出所属组的名字
        long customerId;
        // If the saved id is missing or not numeric, TryParse leaves customerId at 0 and the query
        // runs with 0.
        long.TryParse(PlayerPrefs.GetString("id"), out customerId);
        string sql = string.Format("SELECT cs1.id,cs1.`name`,gr.`name`,cs1.photo FROM customer as cs left join customer as cs1 on cs.group_id=cs1.group_id left join `group` as gr on cs.group_id=gr.id where cs.id="+customerId+" and cs.`name`!=cs1.`name`");
        // The column names are joined with '~', giving "id~name~name1~photo".
        string _cols = string.Format("{0}~{1}~{2}~{3}",
                                           cols.id.ToString(),
                                           cols.name.ToString(),
                                           cols.name1.ToString(),
                                           cols.photo.ToString());

        // Waiting on the query coroutine means SelectTable holds this query's rows when it is read
        // below.
        yield return StartCoroutine(MysqlData.MySqlExecuteQuery(GbValue.WSIP,_cols,sql));
        ArrayList ChengYuan = MysqlData.SelectTable;
        
        if (transform.childCount!=0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
               Destroy(transform.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < ChengYuan.Count; i++)
        {
            GameObject chengYuan =Instantiate(Item);
			string Name = ChengYuan[i].ToString().Split('|')[1];
            chengYuan.transform.parent = transform;
            chengYuan.transform.localScale = new Vector3(1,1,1);
            chengYuan.transform.Find("LeXingTeam_ChengYuan_Name").GetComponent<Text>().text = Name;
            // The label is renamed to "ChengYuan_" plus the member id, e.g. "ChengYuan_12", so the
            // member can later be found by id.
            chengYuan.transform.Find("LeXingTeam_ChengYuan_Name").name="ChengYuan_"+ChengYuan[i].ToString().Split('|')[0];
            
        }
        // Every row belongs to the same group, so the first row supplies the group name and photo.
        if (ChengYuan.Count > 0)
        {
            GroupName = ChengYuan[0].ToString().Split('|')[2];
            TeamName.text = GroupName;
            StartCoroutine("GetWebImage",GbValue.DownLoadingImage + ChengYuan[0].ToString().Split('|')[3]);
        }

		StopCoroutine (StartBingData());
    }

    IEnumerator GetWebImage(string jpgString)
    {
        // The saved URL works as the cache key; any other URL triggers a fresh download.
        if (PlayerPrefs.GetString("TeamImage")!=jpgString)
        {
            photo.sprite = Sprite.Create(new Texture2D(0, 0), new Rect(0, 0, 0, 0), Vector2.zero);
            WWW myWWW = new WWW(jpgString);
            yield return myWWW;
            if (myWWW.error == null)
                PlayerPrefs.SetString("TeamImage", jpgString);
            Texture2D jpg = myWWW.texture;

            //保存
            byte[] ImageByte = jpg.EncodeToJPG();
            GbValue.SaveData<byte[]>("TeamImageByte", ImageByte);
            float size = 0f;
            float hOffset = 0f;
            float vOffset = 0f;
            // This takes a centred square crop. For a 400x300 image, size is 300, hOffset is 50
            // and vOffset is 0, and the crop is saved as "300_50_0".
            if (jpg.width > jpg.height)
            {
                size = jpg.height;
                hOffset = (jpg.width - size) / 2;
            }
            else
            {

                size =jpg.width;
                vOffset = (jpg.height - size) / 2;
            }
            string crop = size.ToString() + "_" + hOffset.ToString() + "_" + vOffset.ToString();
            GbValue.SaveData<string>("TeamImageOther", crop);
            photo.sprite = Sprite.Create(jpg, new Rect(hOffset, vOffset, size, size), Vector2.zero);
        }
        else
        {
            // The saved crop string is read back in the same "size_hOffset_vOffset" order it was
            // written in.
            float size = float.Parse(GbValue.LoadData<string>("TeamImageOther").Split('_')[0]);
            float hOffset = float.Parse(GbValue.LoadData<string>("TeamImageOther").Split('_')[1]);
            float vOffset = float.Parse(GbValue.LoadData<string>("TeamImageOther").Split('_')[2]);
            Texture2D jpg = new Texture2D((int)size, (int)size);//这里大小要设置跟原图大小一样，否则会花屏。
            if (jpg.LoadImage(GbValue.LoadData<byte[]>("TeamImageByte")))
            {
                photo.sprite = Sprite.Create(jpg, new Rect(hOffset, vOffset, size, size), Vector2.zero);
            }
        }
    }
}
