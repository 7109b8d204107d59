/*
 * Toggle handler that shows one canvas among the children of the object named Main and hides the
 * others, but never hides the canvas named Tools; Update attaches the toggle to its parent's
 * ToggleGroup.
 */
using UnityEngine;
using UnityEngine.UI;
public class Choose : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// This is checked every frame but assigns only while the toggle has no group, so a group
		// set elsewhere is kept.
		if(GetComponent<Toggle>().group==null)
		{
			GetComponent<Toggle>().group=transform.parent.GetComponent<ToggleGroup>();
		}
	}
	public void ChooseObject(Canvas CurrentCanvas)
	{
		for(int i=0;i<GameObject.Find("Main").transform.childCount;i++)
		{
			Canvas canvas=GameObject.Find("Main").transform.GetChild(i).gameObject.GetComponent<Canvas>();
			if(CurrentCanvas.gameObject==canvas.gameObject)
			{
				canvas.gameObject.SetActive(true);
				canvas.enabled = true;
			}
			else
			{
			   // Tools is skipped in the hide branch, so it keeps whatever state it already had.
			   if(canvas.name!="Tools"){
					canvas.gameObject.SetActive(false);
					canvas.enabled = false;	
			   }
			}
		}
		Debug.Log(CurrentCanvas.name);
	}
}
