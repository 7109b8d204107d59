using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Turns this toggle into a tab: choosing a canvas shows it and hides the other canvases under
/// "Main".
/// </summary>
public class Choose : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame so the toggle joins its parent's ToggleGroup even if that group
		// appears after Start.
		if(GetComponent<Toggle>().group==null)
		{
			GetComponent<Toggle>().group=transform.parent.GetComponent<ToggleGroup>();
		}
	}
	public void ChooseObject(Canvas CurrentCanvas)
	{
		for(int i=0;i<GameObject.Find("Main").transform.childCount;i++)
		{
			// Every child of "Main" must carry a Canvas, or the comparison below throws.
			Canvas a=GameObject.Find("Main").transform.GetChild(i).gameObject.GetComponent<Canvas>();
			if(CurrentCanvas.gameObject==a.gameObject)
			{
				a.gameObject.SetActive(true);
				a.enabled = true;
			}
			else
			{
			   // The "Tools" canvas keeps its current state whatever is chosen.
			   if(a.name!="Tools"){
					a.gameObject.SetActive(false);
					a.enabled = false;	
			   }
			}
		}
		Debug.Log(CurrentCanvas.name);
	}
}
