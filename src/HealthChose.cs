/*
 * Toggle handler that activates one Image page under the object named AllText and deactivates the
 * others; Update joins the toggle to its parent's ToggleGroup while it has none.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthChose : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	 	if(GetComponent<Toggle>().group==null)
		{
			GetComponent<Toggle>().group=transform.parent.GetComponent<ToggleGroup>();
		}
	}
    public void ChooseObject(GameObject CurrentCanvas)
	{
		for(int i=0;i<GameObject.Find("AllText").transform.childCount;i++)
		{
			Image page=GameObject.Find("AllText").transform.GetChild(i).GetComponent<Image>();
			if(CurrentCanvas.gameObject==page.gameObject)
			{
				Debug.Log(page.name);
				page.gameObject.SetActive(true);
				// The ScrollRect content is pointed at the page just shown, so scrolling moves the
				// visible page rather than a hidden one.
				GameObject.Find("AllText").GetComponent<ScrollRect>().content=page.GetComponent<RectTransform>();
			}
			else
			{
				page.gameObject.SetActive(false);
			}
		}
	}
}
