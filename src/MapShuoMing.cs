/*
 * Handles clicks on map labels. A label whose name contains the name marker shows active and Null
 * and loads a sprite from Resources using TuanDuiPaiMing.MapName and the part after '_'. A label
 * containing ':' opens TermListPlane, clears the list, and adds one TermList entry for each
 * TuanDuiPaiMing.MatchGroup item whose second '|' field equals the text after ':'.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapShuoMing : MonoBehaviour,IPointerClickHandler
{
	public Image active;
	public Image Null;
	public GameObject TermListFather;
	public GameObject TermListPlane;
	public GameObject TermList;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		// pointerEnter is the object under the pointer, so the branch depends on that object's
		// name, not on this component's.
		string name=eventData.pointerEnter.name;
		if(name.Contains("名字"))
		{
			active.enabled=true;
			Null.enabled=true;
			// For a label named x_3 this loads "Max_Map/<MapName>/图_3".
			active.sprite=Resources.Load<Sprite>("Max_Map/"+TuanDuiPaiMing.MapName+"/图_"+name.Split('_')[1]);
		}
		else if(eventData.pointerEnter.name.Contains(":"))
		{
			TermListPlane.SetActive(true);
			Null.enabled=true;
		   ArrayList teamNames=new ArrayList();
		   for(int m=0;m<TermListFather.transform.childCount;m++)
		   {
			   // Old entries are removed before new ones are added, so repeated clicks don't stack
			   // lists.
			   Destroy(TermListFather.transform.GetChild(m).gameObject);
		   }
		   foreach(string item in TuanDuiPaiMing.MatchGroup)
		   {
			   // Items are read as "team|key" strings; for example "A|2" matches a label named
			   // "x:2" and adds "A".
			   if(item.Split('|')[1].Equals(eventData.pointerEnter.name.Split(':')[1]))
			   {
				   teamNames.Add(item.Split('|')[0]);
			   }
		   }
		   foreach(string teamName in teamNames)
		   {
			    GameObject Term=Instantiate(TermList);
				// localScale is reset after parenting because reparenting keeps world scale, which
				// can change the local scale.
				Term.transform.parent=TermListFather.transform;
				Term.transform.localScale=new Vector3(1,1,1);
				Term.transform.Find("LeXingTeam_ChengYuan_Name").GetComponent<Text>().text=teamName;
		   }
		}
	}
}
