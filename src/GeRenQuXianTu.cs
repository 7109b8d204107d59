using UnityEngine;


public class GeRenQuXianTu : MonoBehaviour {

    public Canvas personalTongJi;
    public Canvas personal;
	public Canvas Tools;
    public GameObject TagetItem;
    public UnityEngine.UI.MaskableGraphic Item;

    public UnityEngine.UI.Text UserName;
	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Counts the calls that pick a chart. The first one enables Test so Unity
	/// runs its Start. Start never reruns on its own, so later calls send it again.
	/// </summary>
	int click;
	public void OnPointerClick(string name) {
		Tools.enabled=false;
		personal.gameObject.SetActive(false);
		personalTongJi.gameObject.SetActive(true);
		personalTongJi.enabled=true;
		Test chart=TagetItem.GetComponent<Test>();
		
		chart.id=PlayerPrefs.GetString("id");
	   if (name == "1") {
            UserName.text = "最近一周步数";
            // cType 0 is weekly steps, 1 weekly distance, 2 monthly steps.
            chart.cType = 0;

            if(click>0)
            {
            	chart.SendMessage("Start");
            }
            else
            {	
            	chart.enabled=true;
            }
        }
            

        else if (name == "2") {
            UserName.text = "最近一周里程";
            chart.cType = 1;
            if(click>0)
            {
            	chart.SendMessage("Start");
            }
            else
            {
            	chart.enabled=true;
            }
        } 

        else if (name == "3") {
            UserName.text = "当月步数";
            chart.cType = 2;
            if(click>0)
            {
            	chart.SendMessage("Start");
            }
            else
            {
            	chart.enabled=true;
            }
        } 
        else return;
        
        click++;
    }
}
