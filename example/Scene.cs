// The scene that the Unity project would hold, built in code: the objects that the scripts look up,
// under the names they spell, wired as the inspector would, and the buttons' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Settings;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Maps each button's object name to its Selectable and the call it makes; Tap runs that call
    /// directly instead of sending pointer events, and a later button with the same name replaces
    /// the earlier entry.
    /// </summary>
    readonly Dictionary<string, (Selectable button, Action call)> buttons = new Dictionary<string, (Selectable, Action)>();
    /// <summary>
    /// Parent of every template, kept inactive so templates are never listed by Screen, never found
    /// by GameObject.Find and never given Start or Update by the player loop.
    /// </summary>
    readonly Transform prefabs;

    static GameObject Add(string name, Transform parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        // A new object starts as a root; setting parent moves it under the given transform, or
        // leaves it a root when parent is null.
        gameObject.transform.parent = parent;
        // Deactivation comes after parenting but before any script is attached, so no OnDisable
        // reaches a script here.
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() { return Add(name, parent).AddComponent<T>(); }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    T Button<T>(string name, Transform parent, string label, Action call) where T : Selectable, new()
    {
        T button = Add<T>(name, parent);
        // The caption is a Text child named after the button plus _Text, and that child is what
        // Screen lists for the button.
        Label(name + "_Text", button.transform, label);
        buttons[name] = (button, call);
        return button;
    }

    GameObject Prefab(string name, string child)
    {
        // Each call makes a new object under the inactive Prefabs root, so two calls with the same
        // name give two separate templates.
        GameObject prefab = Add(name, prefabs);
        // With no child name the template itself holds the Text; otherwise the Text sits on a
        // child with that name, one level below the template.
        if (child == null) prefab.AddComponent<Text>();
        else Add<Text>(child, prefab.transform);
        return prefab;
    }

    Test Chart(string name, Transform parent, int cType)
    {
        Test chart = Add<Test>(name, parent);
        // Starts disabled: the player loop skips disabled behaviours, so the chart gets no Start
        // or Update until something enables it.
        chart.enabled = false;
        chart.cType = cType;
        // Each chart gets its own Point template, so the three member charts mean three Point
        // objects under Prefabs.
        chart.Point = Prefab("Point", null);
        chart.Width = 600;
        chart.Height = 300;
        return chart;
    }

    public Scene(bool log)
    {
        // Clears the scene before any object is made, so the objects, coroutines and log callback
        // of an earlier Scene are gone before this one adds roots.
        Player.NewScene();
        prefabs = Add("Prefabs", null, false).transform;
        // Init becomes the first active root, so in the first frame its Start runs before the
        // Start of any other root's script.
        Add<Init>("Init", null);
        GameObject camera = Add("Camera", null);
        camera.AddComponent<Camera>();
        camera.AddComponent<TiaoShi>().Log = log;

        Transform main = Add("Main", null).transform;
        Canvas tools = Add<Canvas>("Tools", main);
        // The ToggleGroup sits on the Tools canvas, which gets the three tab toggles at the end of
        // the constructor.
        tools.gameObject.AddComponent<ToggleGroup>();
        Canvas team = Add<Canvas>("LeXingTeam", main);
        Canvas personal = Add<Canvas>("Personal", main);
        Canvas tongJi = Add<Canvas>("PersonalTongJi", main);
        Canvas health = Add<Canvas>("Health", main);

        // 团队页：成员、荣誉、赛事
        Transform info = Add("LeXingTeam_Info", team.transform).transform;
        // BeiRenXinXi goes on the member list's parent object, from where it is fetched back below
        // through chengYuan.transform.parent.
        TuanDuiChengYuanShuJi chengYuan = Add<TuanDuiChengYuanShuJi>("LeXingTeam_ChengYuan_List", Add<BeiRenXinXi>("LeXingTeam_ChengYuan", info).transform);
        chengYuan.Item = Prefab("Item", "LeXingTeam_ChengYuan_Name");
        chengYuan.TeamName = Label("LeXingTeam_Name", info, "");
        chengYuan.photo = Add<Image>("LeXingTeam_Photo", info);
        LeXingTeamHonor honor = Add<LeXingTeamHonor>("LeXingTeam_Honor", info);
        honor._TeamName = Label("LeXingTeam_Honor_Name", honor.transform, "");
        TuanDuiDiTu diTu = Add<TuanDuiDiTu>("LeXingTeam_SaiShi", info);
        TuanDuiSaiShiShuJi saiShi = Add<TuanDuiSaiShiShuJi>("LeXingTeam_SaiShi_List", diTu.transform);
        saiShi.Item = Prefab("SaiShi", "LeXingTeam_TuanDuiSaiShi_Name");
        MainMove pager = Add<MainMove>("LeXingTeam_SaiShi_Pager", diTu.transform);
        saiShi.MapFather = Add("LeXingTeam_SaiShi_Maps", pager.transform);
        // The Map template is a bare Image under Prefabs, unlike the templates made by Prefab,
        // which carry a Text.
        saiShi.Map = Add<Image>("Map", prefabs).gameObject;
        // The pager moves MapFather, which holds the match maps, 300 units for each page:
        // SetFenYe(2) puts it at x = -600.
        pager.content = saiShi.MapFather.transform;
        pager.pageWidth = 300;

        // 成员数据页
        GameObject beiRen = Add("BeiRen", team.transform, false);
        GeRenShuJu geRen = beiRen.AddComponent<GeRenShuJu>();
        geRen.UserName = Label("BeiRen_Name", beiRen.transform, "");
        geRen.StepCount = Label("BeiRen_Steps", beiRen.transform, "");
        BeiRenXinXi beiRenXinXi = chengYuan.transform.parent.GetComponent<BeiRenXinXi>();
        beiRenXinXi.Item = beiRen;
        beiRenXinXi.thisBG = info.gameObject;
        beiRenXinXi.tools = tools;
        beiRenXinXi.LieBiao1Test = Chart("BeiRen_LieBiao1", beiRen.transform, 0);
        beiRenXinXi.LieBiao2Test = Chart("BeiRen_LieBiao2", beiRen.transform, 1);
        beiRenXinXi.LieBiao3Test = Chart("BeiRen_LieBiao3", beiRen.transform, 2);
        beiRenXinXi.LieBiao1 = beiRenXinXi.LieBiao1Test.gameObject;
        beiRenXinXi.LieBiao2 = beiRenXinXi.LieBiao2Test.gameObject;
        beiRenXinXi.LieBiao3 = beiRenXinXi.LieBiao3Test.gameObject;
        beiRenXinXi.fanhui = Button<Button>("BeiRen_FanHui", beiRen.transform, "返回", () =>
        {
            // Hides the member page, shows the team info and enables the Tools canvas, whose tabs
            // Screen skips while it is disabled.
            beiRen.SetActive(false);
            info.gameObject.SetActive(true);
            tools.enabled = true;
        });

        // 赛事地图页
        GameObject map = Add("LeXingTeam_Map", team.transform, false);
        diTu.Item = map;
        diTu.thisCanvas = info.gameObject;
        diTu.tools = tools;
        for (int match = 1; match <= 5; match++)
        {
            Transform pic = Add<Image>("LeXingTeam_Pic_" + match, map.transform).transform;
            // Only matches 1 and 5 get point labels; the other three pictures stay empty. Label i
            // sits at (i, i % 2, 0), so Tower (i = 2) is at (2, 0, 0) and Pagoda (i = 3) at (3, 1,
            // 0).
            string[] points = match == 1 || match == 5 ? new[] { "Gate", "Bridge", "Tower", "Pagoda", "Lake" } : new string[0];
            for (int i = 0; i < points.Length; i++)
                Label("名字_" + points[i], pic, points[i]).transform.localPosition = new Vector3(i, i % 2, 0);
        }
        TuanDuiPaiMing paiMing = Add<TuanDuiPaiMing>("PaiMing", map.transform);
        // Ten ranking rows, PaiMing_1 to PaiMing_10, each holding Num with a Text child named
        // Text; their texts start empty, so Screen lists none of them until one is filled.
        for (int i = 1; i <= 10; i++)
            Label("Text", Add("Num", Add("PaiMing_" + i, paiMing.transform).transform).transform, "");
        paiMing.LeXingTeam_HuoDong = Add("LeXingTeam_HuoDong", map.transform);
        Label("LXT_HD_DateTime", paiMing.LeXingTeam_HuoDong.transform, "");
        // The four day images have no sprite, so Screen lists none of them until one is given.
        for (int i = 1; i <= 4; i++) Add<Image>("LXT_HD_Day" + i, paiMing.LeXingTeam_HuoDong.transform);
        paiMing.xiaorens = Add("LeXingTeam_XiaoRen", map.transform);
        paiMing.xiaoren = Add<Image>("XiaoRen_My", paiMing.xiaorens.transform);
        paiMing.xiaoren1 = Add<Image>("XiaoRen_Other", paiMing.xiaorens.transform);
        // Both figures share one 1×1 sprite named XiaoRen, so Screen prints each as [XiaoRen] with
        // its world position.
        paiMing.xiaoren.sprite = paiMing.xiaoren1.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        paiMing.xiaoren.sprite.name = "XiaoRen";
        MapShuoMing shuoMing = map.AddComponent<MapShuoMing>();
        shuoMing.active = Add<Image>("LeXingTeam_ShuoMing_Pic", map.transform);
        shuoMing.Null = Add<Image>("LeXingTeam_ShuoMing_Null", map.transform);
        // Both explanation images start disabled and the term list panel inactive, so Screen shows
        // none of them at first.
        shuoMing.active.enabled = shuoMing.Null.enabled = false;
        shuoMing.TermListPlane = Add("LeXingTeam_TermListPlane", map.transform, false);
        shuoMing.TermListFather = Add("LeXingTeam_TermList", shuoMing.TermListPlane.transform);
        // The Term template keeps its Text on a child named LeXingTeam_ChengYuan_Name, as the
        // member Item template does.
        shuoMing.TermList = Prefab("Term", "LeXingTeam_ChengYuan_Name");

        // 个人曲线
        GeRenQuXianTu quXian = personal.gameObject.AddComponent<GeRenQuXianTu>();
        quXian.personal = personal;
        quXian.personalTongJi = tongJi;
        quXian.Tools = tools;
        quXian.UserName = Label("TongJi_Title", tongJi.transform, "");
        // The personal chart is a cType 0 chart that starts disabled, like the member charts.
        quXian.TagetItem = Chart("TongJi_Chart", tongJi.transform, 0).gameObject;
        string[] charts = { "最近一周步数", "最近一周里程", "当月步数" };
        for (int i = 1; i <= 3; i++)
        {
            // name is declared inside the loop, so each lambda keeps its own value; the loop's i
            // is shared and reads 4 once the loop ends, so only through this copy do the buttons
            // pass "1", "2" and "3".
            string name = i.ToString();
            Button<Button>("QuXian_" + name, personal.transform, charts[i - 1], () => quXian.OnPointerClick(name));
        }

        // 健康页
        Transform healthTabs = Add<ToggleGroup>("Health_Tabs", health.transform).transform;
        GameObject allText = Add<ScrollRect>("AllText", health.transform).gameObject;
        string[] pages = { "Walk 10,000 steps a day.", "Drink water before and after a walk.", "Stretch for five minutes after walking." };
        for (int i = 1; i <= 3; i++)
        {
            GameObject page = Add<Image>("Health_Page" + i, allText.transform).gameObject;
            Label("Health_Page" + i + "_Text", page.transform, pages[i - 1]);
            // Only page 1 starts active, so at first Screen lists only its text.
            page.SetActive(i == 1);
            HealthChose chose = null;
            // chose is declared per iteration and assigned after Button returns; the lambda reads
            // it only on a tap, when it already holds this tab's HealthChose.
            chose = Button<Toggle>("Health_" + i, healthTabs, "Health " + i, () => chose.ChooseObject(page)).gameObject.AddComponent<HealthChose>();
        }

        // 页签
        Choose teamTab = null, personalTab = null, healthTab = null;
        // The tab variables start null and are set from AddComponent's result; each call reads its
        // variable only on a tap, after the constructor has set it.
        teamTab = Button<Toggle>("Tab_Team", tools.transform, "团队", () =>
        {
            teamTab.ChooseObject(team);
            chengYuan.BingData();
            honor.BingData();
            saiShi.BingData();
        }).gameObject.AddComponent<Choose>();
        personalTab = Button<Toggle>("Tab_Personal", tools.transform, "个人", () => personalTab.ChooseObject(personal)).gameObject.AddComponent<Choose>();
        healthTab = Button<Toggle>("Tab_Health", tools.transform, "健康", () => healthTab.ChooseObject(health)).gameObject.AddComponent<Choose>();
        // The pages are deactivated last, after all their scripts are attached: enabled scripts
        // get OnDisable, and the player loop and Screen skip the pages until something activates
        // them again.
        foreach (Canvas canvas in new[] { team, personal, tongJi, health }) canvas.gameObject.SetActive(false);
    }

    /// <summary>A tap on a button (when it can be tapped) or on an object by its name; false when there is neither.</summary>
    public bool Tap(string name)
    {
        // Find runs first and sees only active objects; its result is used only when the name is
        // not a registered button.
        GameObject target = GameObject.Find(name);
        if (buttons.TryGetValue(name, out var button))
        {
            // A registered button that is not interactable or sits under an inactive parent is not
            // called, yet the tap still counts: frames run and true is returned, as for
            // BeiRen_FanHui while the member page is hidden.
            if (button.button.interactable && button.button.gameObject.activeInHierarchy) button.call();
            // Plays frames until no coroutine waits, so whatever the call started has finished
            // when Tap returns.
            Player.Run();
        }
        else if (target != null) Player.Tap(target);
        else return false;
        return true;
    }

    /// <summary>What the screen shows: the texts and sprites of active objects in enabled canvases, then TiaoShi's log.</summary>
    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        // Only active roots are walked, so the inactive Prefabs root and its templates never show.
        foreach (GameObject root in Player.Roots.Where(r => r.activeInHierarchy)) Show(root.transform, lines);
        // A logged label may hold several lines; trailing newlines are dropped first, so "a\nb\n"
        // gives log: a and log: b with no empty line.
        lines.AddRange(Player.GuiLabels.SelectMany(l => l.TrimEnd('\n').Split('\n')).Select(l => "log: " + l));
        return lines;
    }

    static void Show(Transform transform, List<string> lines)
    {
        Canvas canvas = transform.GetComponent<Canvas>();
        // A disabled canvas hides its whole subtree, even children that are active.
        if (canvas != null && !canvas.enabled) return;
        Text text = transform.GetComponent<Text>();
        // Empty or disabled texts are skipped, which keeps blank name and ranking labels off the
        // screen until they are filled.
        if (text != null && text.enabled && text.text != "") lines.Add(transform.name + ": " + text.text);
        Image image = transform.GetComponent<Image>();
        // A sprite is shown by its name, or by its rect when unnamed, together with the world
        // position summed from the local positions up the parents.
        if (image != null && image.enabled && image.sprite != null)
            lines.Add(transform.name + ": [" + (image.sprite.name != "" ? image.sprite.name : image.sprite.rect.ToString()) + "] at " + transform.position);
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) Show(transform.GetChild(i), lines);
    }
}
