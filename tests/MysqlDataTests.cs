// MysqlData's calls reach MariaDB through the data service (stubs/start must be running).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time because MysqlData.SelectTable is a single static result that every call
/// replaces.
/// </summary>
public class MysqlDataTests
{
    /// <summary>
    /// Collects every logged message so tests can check the success and error lines MysqlData
    /// writes.
    /// </summary>
    readonly List<string> log = new List<string>();

    public MysqlDataTests()
    {
        Player.NewScene();
        Application.RegisterLogCallback((message, stackTrace, type) => log.Add(message));
    }

    static void Run(IEnumerator routine)
    {
        // Player.Run is called before returning, so callers read SelectTable only after the
        // coroutine has been driven.
        new GameObject("Host").AddComponent<testMysql>().StartCoroutine(routine);
        Player.Run();
    }

    static List<string> Rows(string cols, string sql)
    {
        Run(MysqlData.MySqlExecuteQuery(GbValue.WSIP, cols, sql));
        // Each row is its fields, each followed by '|'.
        return new List<string>((string[])MysqlData.SelectTable.ToArray(typeof(string)));
    }

    [Fact]
    public void ExecuteQueryReadsTheColumnsInOrderAndRepeatedNamesAsName1()
    {
        string sql = "select cs.`name`, gr.`name` from customer as cs join `group` as gr on cs.group_id=gr.id where cs.id<=2 order by cs.id";
        // The '~'-separated spec sets the field order, and the second `name` column is read as
        // name1, so the group name comes first.
        Assert.Equal(new[] { "Sunrise|Alice|", "Sunrise|Bob|" }, Rows("name1~name", sql));
        // The optional last argument is only a label; the rows come back the same as without it.
        Run(MysqlData.MySqlExecuteQuery(GbValue.WSIP, "name", "select `name` from `group` where id=3", "排名"));
        Assert.Equal(new ArrayList { "Hilltop|" }, MysqlData.SelectTable);
    }

    [Fact]
    public void SelectJoinsItsConditions()
    {
        Run(MysqlData.MySqlSelect(GbValue.WSIP, "customer", "name,total_step_count", "total_step_count~name", "group_id", "=", "2"));
        Assert.Equal(new ArrayList { "70000|Dave|", "66000|Erin|" }, MysqlData.SelectTable);
        // Columns, operators and values are split on commas and matched by position: group_id = 1
        // and total_step_count > 50000.
        Run(MysqlData.MySqlSelect(GbValue.WSIP, "customer", "id", "id", "group_id,total_step_count", "=,>", "1,50000", "成员"));
        Assert.Equal(new ArrayList { "1|", "2|" }, MysqlData.SelectTable);
    }

    [Fact]
    public void InsertUpdateAndDeleteChangeTheTable()
    {
        // Without a column list, the values fill the table's columns in order.
        Run(MysqlData.MySqlInsert(GbValue.WSIP, "map", "9"));
        Run(MysqlData.MySqlInsert(GbValue.WSIP, "map_points", "map_id,point_name,distance", "9,Hill,100"));
        Run(MysqlData.MySqlInsert(GbValue.WSIP, "map_points", "map_id,point_name,distance", "9,Pond,200", "插入"));
        Assert.Equal(new[] { "Pond|200|", "Hill|100|" }, Rows("point_name~distance", "select * from map_points where map_id=9 order by distance desc"));

        Run(MysqlData.MySqlUpdate(GbValue.WSIP, "map_points", "distance", "300", "point_name", "Hill"));
        // Several columns are set at once by matching comma lists of names and values.
        Run(MysqlData.MySqlUpdate(GbValue.WSIP, "map_points", "point_name,distance", "Well,400", "point_name", "Pond", "更新"));
        Assert.Equal(new[] { "Well|400|", "Hill|300|" }, Rows("point_name~distance", "select * from map_points where map_id=9 order by distance desc"));

        Run(MysqlData.MySqlDelete(GbValue.WSIP, "map_points", "map_id,point_name", "9,Hill"));
        Run(MysqlData.MySqlDelete(GbValue.WSIP, "map_points", "map_id", "9", "删除"));
        Run(MysqlData.MySqlDelete(GbValue.WSIP, "map", "id", "9"));
        Assert.Empty(Rows("point_name", "select * from map_points where map_id=9"));
        // A success line is the label, then the operation word, then the success text, and for a
        // delete both words are 删除.
        Assert.Contains("删除删除 POST请求成功 ", log);
    }

    [Fact]
    public void BadSqlLogsTheErrorInsteadOfRows()
    {
        Run(MysqlData.MySqlExecuteQuery(GbValue.WSIP, "name", "select `name` from nowhere"));
        // Failures log the HTTP status first and then the database's message, which names the
        // missing table.
        Assert.Contains(log, l => l.StartsWith("error :500") && l.Contains("nowhere"));
        Run(MysqlData.MySqlInsert(GbValue.WSIP, "map", "id", "x", "插入"));
        Assert.Contains(log, l => l.StartsWith("error :500") && l.Contains("Incorrect integer"));
    }
}
