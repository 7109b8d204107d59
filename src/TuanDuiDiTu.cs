/*
 * Switches from a map canvas to a picture view when an object named "DiTu_<id>" is tapped: it
 * hides the numbered pictures under Item, shows the one for that id, hides this canvas, disables
 * tools and asks TuanDuiPaiMing to load data for the id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using UnityEngine.SceneManagement;

public class TuanDuiDiTu : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler {
	public GameObject Item;
	public GameObject thisCanvas;
	public Canvas tools;
	Vector2 DownDelta;
	Vector2 UpDelta;
	void Start ()
	{
	}
	
	void Update () 
	{
    }
	public void OnPointerDown(PointerEventData eventData)
	{
		DownDelta = eventData.delta;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		UpDelta = eventData.delta;
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		string objectName = eventData.pointerEnter.name;
		string name = objectName.Split ('_') [0];
		string id = objectName.Split ('_') [1];
		// Equal pointer deltas at press and release count as a tap rather than a drag.
		if((DownDelta-UpDelta).Equals (Vector2.zero) && name=="DiTu")
		{
			setMap (id);
		}
	}
	void setMap(string id)
	{
		int k = 1;
		for (int i = 0; i < Item.transform.childCount; i++) 
		{
			// k advances only on a match, so only pictures numbered consecutively from 1 are
			// hidden.
			if (Item.transform.GetChild(i).name.Equals("LeXingTeam_Pic_"+k))
			{
				Item.transform.GetChild (i).gameObject.SetActive (false);
				k++;
			}
		}
        Item.transform.Find("LeXingTeam_Pic_"+ id).gameObject.SetActive (true);
		thisCanvas.SetActive (false);
        Item.SetActive (true);
        tools.enabled = false;
        GameObject.Find("PaiMing").GetComponent<TuanDuiPaiMing>().BingData(id);
        
    }
}
