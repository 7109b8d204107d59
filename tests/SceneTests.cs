// The start's scene driven by taps, read from what the screen shows
// (stubs/start must be running).
using System;
using System.IO;
using System.Linq;
using Settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Rebuilt by every Start call, so a second Start in one test stands for a fresh run of the
    /// app.
    /// </summary>
    Scene scene;

    public SceneTests()
    {
        // Each test gets its own empty persistent data folder, so nothing saved by one test, such
        // as the cached team photo, reaches another.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "walk-tests", Guid.NewGuid().ToString());
    }

    void Start(string id, bool log = false)
    {
        // The id has to be stored before the Scene is built so startup uses it.
        PlayerPrefs.SetString("id", id);
        scene = new Scene(log);
        Player.Run();
    }

    void Tap(params string[] names)
    {
        // The name is the failure message, so a missing or untappable object shows which one it
        // was.
        foreach (string name in names) Assert.True(scene.Tap(name), name);
    }

    static string[] Shown(string prefix)
    {
        // Screen lines read "name: content", and a prefix keeps one family of objects in screen
        // order.
        return Scene.Screen().Where(l => l.StartsWith(prefix)).ToArray();
    }

    /// <summary>The charts' points, one a day, shown as "MM-dd: value".</summary>
    static string[] Points()
    {
        // The '-' at index 2 and ':' at index 5 match "MM-dd: n" lines and skip other names.
        return Scene.Screen().Where(l => l.Length > 5 && l[2] == '-' && l[5] == ':').ToArray();
    }

    /// <summary>
    /// Throws when the object can't be found, which fails the test.
    /// </summary>
    static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

    [Theory]
    [InlineData("1", "[0, 0, 240, 240]")]
    [InlineData("4", "[10, 0, 80, 80]")]
    public void TeamMembersAndTheCroppedPhoto(string id, string crop)
    {
        Start(id);
        Tap("Tab_Team");
        // Members are listed without the viewing user, and each row name carries the member id.
        Assert.Equal(id == "1" ? new[] { "ChengYuan_2: Bob", "ChengYuan_3: Carol" } : new[] { "ChengYuan_5: Erin" }, Shown("ChengYuan_"));
        Assert.Equal(new[] { "LeXingTeam_Name: " + (id == "1" ? "Sunrise" : "Riverside") }, Shown("LeXingTeam_Name"));
        Assert.Equal(new[] { "LeXingTeam_Photo: " + crop + " at (0, 0, 0)" }, Shown("LeXingTeam_Photo"));
    }

    [Fact]
    public void TheTeamPhotoComesFromTheCacheOnTheNextRun()
    {
        Start("1");
        Tap("Tab_Team");
        // Replaces the cached image with a 250-pixel one. The second run must show that image,
        // proven by its width, and still crop it to 240.
        GbValue.SaveData<byte[]>("TeamImageByte", new Texture2D(250, 250).EncodeToJPG());
        Start("1");
        Tap("Tab_Team");
        Sprite photo = Find<Image>("LeXingTeam_Photo").sprite;
        Assert.Equal(250, photo.texture.width);
        Assert.Equal("0, 0, 240, 240", photo.rect.ToString());
    }

    [Fact]
    public void TeamHonourShowsTheTeamName()
    {
        Start("6");
        Tap("Tab_Team");
        Assert.Equal(new[] { "LeXingTeam_Honor_Name: Hilltop" }, Shown("LeXingTeam_Honor_Name"));
    }

    [Fact]
    public void TeamMatchesShowAnItemAndAThumbnailEachAndPageBackToTheFirst()
    {
        Start("1");
        Transform maps = GameObject.Find("Main").transform.Find("LeXingTeam").Find("LeXingTeam_Info").Find("LeXingTeam_SaiShi").Find("LeXingTeam_SaiShi_Pager").Find("LeXingTeam_SaiShi_Maps");
        // Moved off the start first, so the check below shows that opening the tab pages back to x
        // = 0.
        maps.localPosition = new Vector3(-300, 0, 0);
        Tap("Tab_Team");
        Assert.Equal(new[] { "DiTu_1: LakeWalk", "DiTu_2: CityWalk", "DiTu_1: [Map_1] at (0, 0, 0)", "DiTu_2: [Map_2] at (0, 0, 0)" }, Shown("DiTu_"));
        Assert.Equal(0, maps.localPosition.x);
    }

    [Fact]
    public void MatchMapShowsRankingDatesDaysLeftAndMarkers()
    {
        Start("1");
        Tap("Tab_Team", "DiTu_1");
        Assert.Equal(new[] { "Text: Riverside", "Text: Sunrise", "Text: Hilltop", "Text: Lakeside" }, Shown("Text: "));
        DateTime today = DateTime.Today, end = today.AddDays(12), begin = today.AddDays(-10);
        Assert.Equal(new[] { "LXT_HD_DateTime: " + begin.ToString("yyyy.M.d") + "-" + end.ToString("yyyy.M.d") }, Shown("LXT_HD_DateTime"));
        // The day count includes the end day and is padded to four digits, one digit per
        // LXT_HD_Day image.
        string days = ((end - Init.ServiceTime).Days + 1).ToString().PadLeft(4, '0');
        Assert.Equal(Enumerable.Range(0, 4).Select(i => "LXT_HD_Day" + (i + 1) + ": [" + days[i] + "] at (0, 0, 0)"), Shown("LXT_HD_Day"));
        // Marker positions are compared exactly, so any change to marker placement changes these
        // strings.
        Assert.Equal(new[] { "My:Bridge: [XiaoRen] at (1.2, 0.7, 0)", "Other:Bridge: [XiaoRen] at (0.8, 0.7, 0)", "OtherClone:Pagoda: [XiaoRen] at (2.8, 0.7, 0)" },
            Scene.Screen().Where(l => l.Contains(":Bridge:") || l.Contains(":Pagoda:")));
    }

    [Fact]
    public void AMemberAloneInATeamSeesTheMatchTheyTapAndAnEndedMatchShowsTheRankingOnly()
    {
        // With log on, the debug console is shown, so a logged exception would appear on screen
        // and fail the DoesNotContain checks.
        Start("8", log: true);
        Tap("Tab_Team", "DiTu_5");
        DateTime today = DateTime.Today;
        Assert.Equal(new[] { "LXT_HD_DateTime: " + today.AddDays(-2).ToString("yyyy.M.d") + "-" + today.AddDays(5).ToString("yyyy.M.d") }, Shown("LXT_HD_DateTime"));
        Assert.Equal(new[] { "Other:Tower: [XiaoRen] at (1.8, -0.3, 0)" }, Shown("Other"));
        Assert.DoesNotContain(Scene.Screen(), l => l.Contains("Exception"));
        // Started again so the second match opens in a fresh scene.
        Start("8", log: true);
        Tap("Tab_Team", "DiTu_3");
        Assert.Equal(4, Shown("Text: ").Length);
        // An ended match shows the ranking but none of the date or day widgets.
        Assert.Empty(Shown("LXT_HD_"));
        Assert.DoesNotContain(Scene.Screen(), l => l.Contains("Exception"));
    }

    [Fact]
    public void MapLegendShowsThePlacePictureAndTheTeamsAtAMarker()
    {
        Start("1");
        Tap("Tab_Team", "DiTu_1", "名字_Pagoda");
        Assert.Equal(new[] { "LeXingTeam_ShuoMing_Pic: [图_Pagoda] at (0, 0, 0)" }, Shown("LeXingTeam_ShuoMing_Pic"));
        // Tapping a marker lists every team at that place.
        Tap("Other:Bridge");
        Assert.Equal(new[] { "LeXingTeam_ChengYuan_Name: Sunrise", "LeXingTeam_ChengYuan_Name: Riverside" }, Shown("LeXingTeam_ChengYuan_Name"));
        Tap("OtherClone:Pagoda");
        Assert.Equal(new[] { "LeXingTeam_ChengYuan_Name: Hilltop" }, Shown("LeXingTeam_ChengYuan_Name"));
    }

    [Fact]
    public void AMembersDataAndChartsLoadThenTheBackButtonUnlocks()
    {
        Start("1");
        Tap("Tab_Team", "ChengYuan_2");
        Assert.Equal(new[] { "BeiRen_Name: Bob", "BeiRen_Steps: 61000", "BeiRen_FanHui_Text: 返回" }, Shown("BeiRen_"));
        // Two seven-day charts plus one point for each day of the month so far.
        Assert.Equal(7 + 7 + DateTime.Today.Day, Points().Length);
        Assert.True(Find<Button>("BeiRen_FanHui").interactable);
        Tap("BeiRen_FanHui", "ChengYuan_3");
        Assert.Equal(new[] { "BeiRen_Name: Carol", "BeiRen_Steps: 47000", "BeiRen_FanHui_Text: 返回" }, Shown("BeiRen_"));
        // Every point of the second member reads 0, so the first member's values must not remain.
        Assert.Equal(7 + 7 + DateTime.Today.Day, Points().Count(p => p.EndsWith(": 0")));
    }

    [Fact]
    public void ATapOnAMemberRowWithoutAnIdDoesNothing()
    {
        Start("1", log: true);
        Tap("Tab_Team", "Item(Clone)");
        // A row without a member id must neither open the member page nor throw.
        Assert.Empty(Shown("BeiRen_"));
        Assert.DoesNotContain(Scene.Screen(), l => l.Contains("Exception"));
    }

    [Theory]
    [InlineData("QuXian_1", "最近一周步数", 7, "4097")]
    [InlineData("QuXian_2", "最近一周里程", 7, "2867")]
    [InlineData("QuXian_3", "当月步数", 0, "4097")]
    public void PersonalChartsShowTheUsersDays(string button, string title, int days, string today)
    {
        Start("1");
        Tap("Tab_Personal", "QuXian_3", "Tab_Personal", button);
        Assert.Equal(new[] { "TongJi_Title: " + title }, Shown("TongJi_Title"));
        string[] points = Points();
        // days 0 marks the month chart, whose point count is today's day of the month.
        Assert.Equal(days == 0 ? DateTime.Today.Day : days, points.Length);
        Assert.Equal(DateTime.Today.ToString("MM-dd") + ": " + today, points.Last());
        // The day three back has no record in the weekly data, so it shows the empty-day value 0.
        if (days == 7) Assert.Equal(DateTime.Today.AddDays(-3).ToString("MM-dd") + ": 0", points[3]);
    }

    [Fact]
    public void AChartCallWithAnUnknownNameDoesNotCount()
    {
        Start("1");
        Tap("Tab_Personal");
        // An unknown name given straight to the handler must be ignored and must not stop the next
        // chart tap from working.
        Find<GeRenQuXianTu>("Personal").OnPointerClick("4");
        Tap("Tab_Personal", "QuXian_1");
        Assert.True(Find<Test>("TongJi_Chart").enabled);
        Assert.Equal(7, Points().Length);
    }

    [Fact]
    public void ChooseShowsOneCanvasKeepsToolsAndJoinsTheToggleGroup()
    {
        Start("1");
        Tap("Tab_Personal", "Tab_Health");
        Transform main = GameObject.Find("Main").transform;
        // Among Main's children, only the tool bar and the chosen canvas stay active.
        Assert.Equal(new[] { "Tools", "Health" }, Enumerable.Range(0, main.childCount).Select(main.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name));
        Assert.All(new[] { "Tab_Team", "Tab_Personal", "Tab_Health" }, t => Assert.Same(Find<ToggleGroup>("Tools"), Find<Toggle>(t).group));
    }

    [Fact]
    public void HealthChoseShowsOnePageAsTheScrollContent()
    {
        Start("1");
        Tap("Tab_Health", "Health_3");
        Assert.Equal(new[] { "Health_Page3_Text: Stretch for five minutes after walking." }, Shown("Health_Page"));
        // The chosen page becomes the ScrollRect content, so scrolling moves that page.
        Assert.Same(GameObject.Find("Health_Page3").transform, Find<ScrollRect>("AllText").content);
        Assert.All(new[] { "Health_1", "Health_2", "Health_3" }, t => Assert.Same(Find<ToggleGroup>("Health_Tabs"), Find<Toggle>(t).group));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheDebugConsoleShowsTheLogWhenOn(bool log)
    {
        Start("1", log);
        Tap("Tab_Health");
        // With logging off, nothing starting with "log: " is shown.
        Assert.Equal(log ? new[] { "log: 服务器时间Execute POST请求成功 ", "log: Health" } : new string[0], Shown("log: "));
    }
}
