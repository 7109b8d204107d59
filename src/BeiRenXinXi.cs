using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BeiRenXinXi : MonoBehaviour,IPointerClickHandler {
    public GameObject Item;
    public GameObject thisBG;
	public Canvas tools;
    public GameObject LieBiao1;
    public Test LieBiao1Test;
    public GameObject LieBiao2;
    public Test LieBiao2Test;
    public GameObject LieBiao3;
    public Test LieBiao3Test;

    bool firstLoad=true;

    public Button fanhui;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The object name must be name_id: "ChengYuan_12" gives "ChengYuan" and "12". A tap on a part
    /// whose name has no '_' does nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        string objectName=eventData.pointerEnter.name;
        if (!objectName.Contains("_")) return;
        string name = objectName.Split('_')[0];
        string id = objectName.Split('_')[1];

        if (name == "ChengYuan")
        {
            Item.SetActive(true);

            tools.enabled = false;
            fanhui.interactable=false;

            Item.GetComponent<GeRenShuJu>().BingData(id,1);
            StartCoroutine(Loading(id));
        }
    }

   
    /// <summary>
    /// Loads the three charts 0.5 s apart. Unity runs Start only the first time a component is
    /// enabled, so after the first load (firstLoad false) Start is restarted by hand.
    /// </summary>
    IEnumerator Loading(string id) {
        LieBiao1Test.id = id;
        LieBiao1Test.enabled=true;
        yield return new WaitForSeconds(0.5f);
        if (!firstLoad) { LieBiao1Test.StartCoroutine("Start"); };
        LieBiao2Test.id = id;
        LieBiao2Test.enabled = true;
        yield return new WaitForSeconds(0.5f);
        if (!firstLoad) { LieBiao2Test.StartCoroutine("Start"); };
        LieBiao3Test.id = id;
        LieBiao3Test.enabled = true;
        yield return new WaitForSeconds(0.5f);
        if (!firstLoad) { LieBiao3Test.StartCoroutine("Start"); };

        // The back button unlocks only after all three charts, about 1.5 s after the click.
        thisBG.SetActive(false);
        firstLoad=false;
        fanhui.interactable=true;
    }
}
