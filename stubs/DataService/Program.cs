// Stand-in for the web service that MysqlData posts to (not the original service): ASP.NET on
// 127.0.0.1, MySqlConnector to MariaDB. Each POST answers XML whose text is JSON: ExecuteQuery gives
// {"Table":[rows]}, the others {"<tableName>": rows or the count of rows changed}. Lists in a form field
// are comma-separated; values go to MariaDB as parameters. A failure answers HTTP 500 with its message.
// GET /photos/<file> serves the photos beside this file.
using System.Data;
using System.Text.Json;
using System.Xml.Linq;
using MySqlConnector;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
WebApplication app = builder.Build();
string connection = app.Configuration["Database"] ?? "Server=127.0.0.1;Database=walk;User=walk;Password=walk;CharSet=utf8mb4";
string[] operators = { "=", "!=", "<>", "<", "<=", ">", ">=", "like" };

string Name(string identifier) => identifier.Trim() == "*" ? "*" : "`" + identifier.Trim().Replace("`", "``") + "`";
string[] List(string value) => value.Split(',');

// Rows filled by a DataAdapter, so a repeated column name comes back as name1, name2.
List<Dictionary<string, object>> Rows(MySqlCommand command)
{
    DataTable table = new DataTable();
    new MySqlDataAdapter(command).Fill(table);
    return table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>()
        .ToDictionary(c => c.ColumnName, c => row[c] is DBNull ? null : row[c])).ToList();
}

IResult Answer(string key, Func<MySqlCommand, object> run, string sql, params string[] values)
{
    try
    {
        using MySqlConnection db = new MySqlConnection(connection);
        db.Open();
        using MySqlCommand command = new MySqlCommand(sql, db);
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@v" + i, values[i]);
        string json = JsonSerializer.Serialize(new Dictionary<string, object> { [key] = run(command) });
        string xml = new XDeclaration("1.0", "utf-8", null) + "\n" + new XElement(XName.Get("string", "http://tempuri.org/"), json);
        return Results.Text(xml, "text/xml");
    }
    catch (Exception e)
    {
        return Results.Text(e.Message, statusCode: 500);
    }
}

string Parameters(int count) => string.Join(",", Enumerable.Range(0, count).Select(i => "@v" + i));

// Insert, update and delete answer the count of rows changed.
IResult Change(HttpRequest r, string sql, string[] values) => Answer(r.Form["tableName"], c => c.ExecuteNonQuery(), sql, values);

app.MapPost("/ExecuteQuery", (HttpRequest r) => Answer("Table", Rows, r.Form["sqlString"]));

app.MapPost("/SelectWhere", (HttpRequest r) =>
{
    string table = r.Form["tableName"], col = r.Form["col"];
    string sql = "SELECT " + string.Join(",", List(r.Form["items"]).Select(Name)) + " FROM " + Name(table);
    string[] values = col == "" ? new string[0] : List(r.Form["values"]);
    if (col != "")
    {
        string[] cols = List(col), ops = List(r.Form["op"]);
        if (cols.Length != ops.Length || cols.Length != values.Length || ops.Any(o => !operators.Contains(o.Trim().ToLower())))
            return Results.Text("col, op and values do not match", statusCode: 500);
        sql += " WHERE " + string.Join(" AND ", cols.Select((c, i) => Name(c) + " " + ops[i].Trim() + " @v" + i));
    }
    return Answer(table, Rows, sql, values);
});

app.MapPost("/InsertInto", (HttpRequest r) =>
{
    string[] values = List(r.Form["values"]);
    return Change(r, "INSERT INTO " + Name(r.Form["tableName"]) + " VALUES (" + Parameters(values.Length) + ")", values);
});

app.MapPost("/ExInsertInto", (HttpRequest r) =>
{
    string[] values = List(r.Form["values"]);
    string cols = string.Join(",", List(r.Form["col"]).Select(Name));
    return Change(r, "INSERT INTO " + Name(r.Form["tableName"]) + " (" + cols + ") VALUES (" + Parameters(values.Length) + ")", values);
});

app.MapPost("/UpdateInto", (HttpRequest r) =>
{
    string[] cols = List(r.Form["cols"]), values = List(r.Form["colsvalues"]);
    string set = string.Join(",", cols.Select((c, i) => Name(c) + "=@v" + i));
    string sql = "UPDATE " + Name(r.Form["tableName"]) + " SET " + set + " WHERE " + Name(r.Form["selectkey"]) + "=@v" + values.Length;
    return Change(r, sql, values.Append((string)r.Form["selectvalue"]).ToArray());
});

app.MapPost("/Delete", (HttpRequest r) =>
{
    string[] cols = List(r.Form["cols"]), values = List(r.Form["colsvalues"]);
    string where = string.Join(" AND ", cols.Select((c, i) => Name(c) + "=@v" + i));
    return Change(r, "DELETE FROM " + Name(r.Form["tableName"]) + " WHERE " + where, values);
});

string photos = Path.Combine(AppContext.BaseDirectory, "photos");
app.MapGet("/photos/{file}", (string file) =>
    File.Exists(Path.Combine(photos, Path.GetFileName(file))) ? Results.File(Path.Combine(photos, Path.GetFileName(file)), "image/png") : Results.NotFound());

app.Run();
