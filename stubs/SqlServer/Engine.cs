// Engine.cs: part of the SQL Server stand-in for this project (not a product): runs T-SQL statements on one
// SQLite database (DML through the rewriter, DDL by hand), types the result columns as SQL Server would.
using System.Globalization;
using System.Numerics;
using Microsoft.Data.Sqlite;

sealed class ColumnDef
{
    public string Name, Type, Default;   // Type as declared in T-SQL ("nvarchar(50)", "int", "decimal(10,2)")
    public bool NotNull, Identity;
    public int Pk;
    public ColumnDef Copy() => (ColumnDef)MemberwiseClone();
}

sealed class Param
{
    public object Value;     // long, double, string, byte[] or null
    public bool IsString;
}

sealed class ResultColumn
{
    public string Name;
    public byte Type;        // 0x26 INTN, 0x68 BITN, 0x6D FLTN, 0x6F DATETIMN, 0x6A DECIMALN, 0xE7 NVARCHAR
    public int Size;         // bytes; 0xFFFF for NVARCHAR sent as PLP
    public byte Precision, Scale;
    public ResultColumn(byte type, int size, int precision = 0, int scale = 0) { Type = type; Size = size; Precision = (byte)precision; Scale = (byte)scale; }
}

sealed class Result
{
    public List<ResultColumn> Columns;   // null: no result set
    public List<object[]> Rows;
    public byte Command;                 // 0xC1 select, 0xC3 insert, 0xC4 delete, 0xC5 update, 0 DDL
    public long Count;
}

sealed class Engine : IDisposable
{
    public static string Version =>
        $"SQL Server stand-in for the Obvavo project (TDS 7.4 over SQLite {SQLitePCL.raw.sqlite3_libversion().utf8_to_string()}); not Microsoft SQL Server";

    public static bool Trace;            // --trace: print each statement as SQLite gets it
    readonly SqliteConnection db;
    readonly Dictionary<string, List<ColumnDef>> schema = new(StringComparer.OrdinalIgnoreCase);
    long schemaVersion = -1;

    public Engine(string path)
    {
        db = new SqliteConnection($"Data Source={path};Pooling=False;Default Timeout=30");
        db.Open();
        Exec("PRAGMA journal_mode=WAL; PRAGMA busy_timeout=10000;");
        Functions.Register(db);
    }

    public void Dispose() => db.Dispose();

    public bool InTransaction => SQLitePCL.raw.sqlite3_get_autocommit(db.Handle) == 0;
    public void Begin() { if (!InTransaction) Exec("BEGIN IMMEDIATE"); }
    public void Commit() { if (InTransaction) Exec("COMMIT"); }
    public void Rollback() { if (InTransaction) Exec("ROLLBACK"); }
    public void Save(string name) => Exec($"SAVEPOINT {TSql.Quote(name)}");
    public void RollbackTo(string name) => Exec($"ROLLBACK TO {TSql.Quote(name)}");

    // ---------------------------------------------------------------- batches

    /// Runs every statement of a batch, adding one Result per statement that answers; throws TsqlError.
    public void Execute(string sql, Dictionary<string, Param> prms, List<Result> results)
    {
        prms ??= new Dictionary<string, Param>();
        try
        {
            foreach (var st in TSql.Split(TSql.Parse(sql)))
            {
                if (Trace) Console.Error.WriteLine("T-SQL: " + TSql.Render(st));
                var r = Statement(st, prms);
                if (r != null) results.Add(r);
            }
        }
        catch (SqliteException e) { throw Map(e.Message); }
        catch (InvalidOperationException e) when (e.Message.StartsWith("Must add values", StringComparison.Ordinal))
        {
            throw new TsqlError(137, $"Must declare the scalar variable \"{e.Message.Split(':').Last().Trim().Split(',')[0]}\".");
        }
    }

    static TsqlError Map(string m)
    {
        string after(string p) => m[(m.IndexOf(p, StringComparison.Ordinal) + p.Length)..].Trim().Trim('\'', '.');
        if (m.Contains("no such table: ")) return new TsqlError(208, $"Invalid object name '{after("no such table: ").Replace("main.", "")}'.");
        if (m.Contains("no such column: ")) return new TsqlError(207, $"Invalid column name '{after("no such column: ").Split('.').Last()}'.");
        if (m.Contains("duplicate column name: ")) return new TsqlError(2705, $"Column names in each table must be unique. Column name '{after("duplicate column name: ")}' is specified more than once.");
        if (m.Contains("already exists")) return new TsqlError(2714, $"There is already an object named '{m.Split(' ')[^3].Trim('"')}' in the database.");
        if (m.Contains("incomplete input")) return new TsqlError(102, "Incorrect syntax near the end of the statement.");
        if (m.Contains("syntax error")) return new TsqlError(102, $"Incorrect syntax near '{m.Split('"').ElementAtOrDefault(1)}'.");
        if (m.Contains("UNIQUE constraint failed: ")) return new TsqlError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo.{after("failed: ").Split('.')[0]}'.");
        if (m.Contains("NOT NULL constraint failed: "))
        {
            var tc = after("failed: ").Split('.');
            return new TsqlError(515, $"Cannot insert the value NULL into column '{tc.Last()}', table '{tc[0]}'; column does not allow nulls.");
        }
        if (m.Contains("no such function: ")) return new TsqlError(195, $"'{after("no such function: ")}' is not a recognized built-in function name.");
        if (m.Contains("database is locked")) return new TsqlError(1222, "Lock request time out period exceeded.");
        return new TsqlError(50000, "SQLite: " + m);
    }

    Result Statement(List<Node> st, Dictionary<string, Param> prms)
    {
        long v = (long)Scalar("PRAGMA schema_version");
        if (v != schemaVersion) { schema.Clear(); schemaVersion = v; }
        string w = st[0].Kind == K.Word ? st[0].Text.ToLowerInvariant() : "";
        bool second(string s) => st.Count > 1 && st[1].Is(s);
        switch (w)
        {
            // Every SET statement is accepted and ignored here, so options such as NOCOUNT or
            // IDENTITY_INSERT have no effect, unlike SQL Server, which applies them.
            case "set": return null;                                  // NOCOUNT, FMTONLY, NO_BROWSETABLE, IDENTITY_INSERT, ...
            case "begin" when second("tran") || second("transaction"): Begin(); return Done();
            case "commit": Commit(); return Done();
            case "rollback": Rollback(); return Done();
            case "select": case "with": return Query(st, prms, 0xC1);
            case "insert": return Query(st, prms, 0xC3);
            case "delete": return Query(st, prms, 0xC4);
            case "update": return Query(st, prms, 0xC5);
            case "truncate" when second("table"):                    // empties the table and restarts its identity
                Exec($"DELETE FROM {TSql.Quote(st[2].Text)}");
                if (Scalar("SELECT count(*) FROM sqlite_master WHERE name='sqlite_sequence'") is not 0L)
                    Exec("DELETE FROM sqlite_sequence WHERE name=$a COLLATE NOCASE", st[2].Text);
                return Done();
            case "exec": case "execute":
                if (st.Count > 1 && st[1].Text.Equals("sp_rename", StringComparison.OrdinalIgnoreCase)) return Rename(st);
                // Every EXEC except sp_rename fails with error 2812 here, even for system
                // procedures that SQL Server provides.
                throw new TsqlError(2812, $"Could not find stored procedure '{st.ElementAtOrDefault(1)?.Text}'.");
            case "create" when second("table"): return CreateTable(st);
            case "create": return CreateIndex(st);
            case "alter" when second("table"): return AlterTable(st);
            case "drop" when second("table"): return DropTable(st);
            case "drop" when second("index"):
            {
                string name = st.Count > 3 && st[3].Is("on") ? st[2].Text : st[^1].Text;
                if (Scalar("SELECT count(*) FROM sqlite_master WHERE type='index' AND name=$a COLLATE NOCASE", name) is 0L)
                    throw new TsqlError(3701, $"Cannot drop the index '{name}', because it does not exist or you do not have permission.");
                Exec($"DROP INDEX {TSql.Quote(name)}"); return Done();
            }
        }
        // Any other statement, such as DECLARE, IF or PRINT, is a syntax error here, while SQL
        // Server runs them.
        throw new TsqlError(102, $"Incorrect syntax near '{st[0].Text}'.");
    }

    static Result Done() => new Result();

    // ---------------------------------------------------------------- queries

    Result Query(List<Node> st, Dictionary<string, Param> prms, byte command)
    {
        string sql = new Rewriter(Columns, p => prms.TryGetValue(p, out var x) && x.IsString).Rewrite(st);
        if (Trace) Console.Error.WriteLine("SQLite: " + sql);
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var p in prms) cmd.Parameters.AddWithValue(p.Key, p.Value.Value ?? DBNull.Value);
        using var r = cmd.ExecuteReader();
        if (r.FieldCount == 0) return new Result { Command = command, Count = r.RecordsAffected };
        var declared = DeclaredTypes(sql);
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            r.GetValues(row);
            rows.Add(row);
        }
        var columns = new List<ResultColumn>();
        for (int i = 0; i < r.FieldCount; i++)
        {
            string type = i < declared.Count ? declared[i] : null;
            // An expression column is typed from the returned values, so with no rows, or only
            // NULLs, it is reported as int; SQL Server derives the type from the expression
            // itself.
            var col = (type == null ? null : Describe(type == "INTEGER" ? "int" : type.ToLowerInvariant())) ?? FromValues(rows, i);
            col.Name = r.GetName(i);
            foreach (var row in rows) row[i] = Coerce(row[i], col);
            // SQL Server always reports the declared size. Here, a column holding longer values
            // reports the longest one, or PLP past 8000 bytes: nvarchar(10) holding 12 characters
            // reports 24.
            if (col.Type == 0xE7 && col.Size != 0xFFFF)
            {
                int longest = rows.Select(x => x[i] is string s ? s.Length * 2 : 0).DefaultIfEmpty(0).Max();
                if (longest > col.Size) col.Size = longest > 8000 ? 0xFFFF : longest;
            }
            columns.Add(col);
        }
        return new Result { Columns = columns, Rows = rows, Command = 0xC1, Count = rows.Count };
    }

    /// The declared type of each result column that comes straight from a table column (null for expressions).
    /// (Microsoft.Data.Sqlite drops "(10,2)" from the declared type, so ask SQLite itself.)
    List<string> DeclaredTypes(string sql)
    {
        var types = new List<string>();
        if (SQLitePCL.raw.sqlite3_prepare_v2(db.Handle, sql, out var stmt) != 0) return types;
        using (stmt)
            for (int i = 0; i < SQLitePCL.raw.sqlite3_column_count(stmt); i++)
                types.Add(SQLitePCL.raw.sqlite3_column_decltype(stmt, i).utf8_to_string());
        return types;
    }

    static ResultColumn Describe(string type)
    {
        int p = type.IndexOf('(');
        string b = p < 0 ? type : type[..p];
        string[] a = p < 0 ? Array.Empty<string>() : type[(p + 1)..^1].Split(',');
        int arg(int k, int dflt) => a.Length > k && int.TryParse(a[k], out var x) ? x : dflt;
        switch (b)
        {
            case "tinyint": return new ResultColumn(0x26, 1);
            case "smallint": return new ResultColumn(0x26, 2);
            case "int": case "integer": return new ResultColumn(0x26, 4);
            case "bigint": return new ResultColumn(0x26, 8);
            case "bit": return new ResultColumn(0x68, 1);
            case "float": return new ResultColumn(0x6D, 8);
            case "real": return new ResultColumn(0x6D, 4);
            case "money": return Decimal(19, 4);
            case "smallmoney": return Decimal(10, 4);
            case "decimal": case "numeric": return Decimal(arg(0, 18), arg(1, 0));
        }
        if (TSql.IsDateType(b)) return new ResultColumn(0x6F, 8);
        if (TSql.IsTextType(b))
        {
            int n = b.EndsWith("text") ? -1 : arg(0, 4000);
            return new ResultColumn(0xE7, n < 0 || n > 4000 ? 0xFFFF : Math.Max(2, 2 * n));
        }
        return null;
    }

    static ResultColumn Decimal(int precision, int scale) =>
        new ResultColumn(0x6A, precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17, precision, scale);

    /// An expression column: typed from its values.
    static ResultColumn FromValues(List<object[]> rows, int i)
    {
        bool text = false, real = false, wide = false, dates = true, any = false;
        foreach (var row in rows)
        {
            switch (row[i])
            {
                case long l: any = true; dates = false; wide |= l < int.MinValue || l > int.MaxValue; break;
                case double: any = true; dates = false; real = true; break;
                case string s: any = true; text = true; dates &= s.Length == 23 && s[4] == '-' && s[10] == ' ' && s[19] == '.' && TSql.TryDate(s, out _); break;
                case byte[]: any = true; text = true; dates = false; break;
            }
        }
        if (any && dates) return new ResultColumn(0x6F, 8);
        if (text) return new ResultColumn(0xE7, 8000);
        if (real) return new ResultColumn(0x6D, 8);
        return new ResultColumn(0x26, wide ? 8 : 4);
    }

    /// A stored value as the CLR value that the column's TDS type carries (null for NULL).
    static object Coerce(object v, ResultColumn c)
    {
        if (v == null || v is DBNull) return null;
        var inv = CultureInfo.InvariantCulture;
        switch (c.Type)
        {
            case 0x26:
            case 0x68:
                if (c.Type == 0x68) v = TSql.BitValue(v);
                return v switch
                {
                    long l => l,
                    double d => (long)d,
                    string s when double.TryParse(s, NumberStyles.Float, inv, out var d) => (long)d,
                    _ => 0L,
                };
            case 0x6D:
                return v switch
                {
                    long l => (double)l,
                    double d => d,
                    string s when double.TryParse(s, NumberStyles.Float, inv, out var d) => d,
                    _ => 0.0,
                };
            case 0x6A:
                return v switch
                {
                    long l => (decimal)l,
                    double d => (decimal)d,
                    string s when decimal.TryParse(s, NumberStyles.Float, inv, out var d) => d,
                    _ => 0m,
                };
            case 0x6F:
                return TSql.TryDate(v, out var date) ? date : null;
            default:
                return v switch
                {
                    string s => s,
                    double d => d.ToString("R", inv),
                    byte[] b => Convert.ToHexString(b),
                    _ => Convert.ToString(v, inv),
                };
        }
    }

    // ---------------------------------------------------------------- schema

    public List<ColumnDef> Columns(string table)
    {
        if (schema.TryGetValue(table, out var cols)) return cols;
        cols = new List<ColumnDef>();
        using (var cmd = db.CreateCommand())
        {
            cmd.CommandText = $"PRAGMA table_info({TSql.Quote(table)})";
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                string type = r.GetString(2);   // SQLite gives "int" back as "INT"; only an identity column is "INTEGER"
                cols.Add(new ColumnDef
                {
                    Name = r.GetString(1), Type = type == "INTEGER" ? "int" : type.ToLowerInvariant(), NotNull = r.GetInt64(3) != 0,
                    Default = r.IsDBNull(4) ? null : r.GetString(4), Pk = r.GetInt32(5), Identity = type == "INTEGER" && r.GetInt32(5) == 1,
                });
            }
        }
        return schema[table] = cols.Count == 0 ? null : cols;
    }

    static string CreateSql(string table, List<ColumnDef> cols)
    {
        var parts = cols.Select(ColumnSql).ToList();
        var pk = cols.Where(c => c.Pk > 0).OrderBy(c => c.Pk).ToList();
        if (pk.Count > 0 && !cols.Any(c => c.Identity)) parts.Add("PRIMARY KEY (" + string.Join(", ", pk.Select(c => TSql.Quote(c.Name))) + ")");
        return $"CREATE TABLE {TSql.Quote(table)} ({string.Join(", ", parts)})";
    }

    /// <summary>
    /// An identity column always becomes the table's INTEGER PRIMARY KEY AUTOINCREMENT here, so it
    /// is unique and the key even without PRIMARY KEY. A PRIMARY KEY on other columns then becomes
    /// only a unique index. In SQL Server, IDENTITY alone makes neither.
    /// </summary>
    static string ColumnSql(ColumnDef c) =>
        TSql.Quote(c.Name) + " " + (c.Identity ? "INTEGER PRIMARY KEY AUTOINCREMENT" : c.Type)
        + (c.NotNull ? " NOT NULL" : "") + (c.Default != null ? " DEFAULT (" + c.Default + ")" : "")
        + (TSql.IsTextType(c.Type) ? " COLLATE NOCASE" : "");

    /// "[name] [type] (n) IDENTITY (1, 1) COLLATE x NOT NULL DEFAULT (v) PRIMARY KEY"
    static ColumnDef ParseColumn(List<Node> item)
    {
        if (item.Count < 2 || !item[0].IsName) throw new TsqlError(102, $"Incorrect syntax near '{item.FirstOrDefault()?.Text}'.");
        var c = new ColumnDef { Name = item[0].Text };
        int i = 1;
        c.Type = TSql.TypeName(item, ref i);
        if (c.Type == "integer") c.Type = "int";
        for (; i < item.Count; i++)
        {
            var x = item[i];
            // The seed and increment of IDENTITY(seed, increment) are skipped, so numbering starts
            // at 1 and steps by 1, whereas SQL Server honours both.
            if (x.Is("identity")) { c.Identity = true; if (i + 1 < item.Count && item[i + 1].Kind == K.Group) i++; }
            else if (x.Is("collate") || x.Is("constraint")) i++;
            else if (x.Is("not") && i + 1 < item.Count && item[i + 1].Is("null")) { c.NotNull = true; i++; }
            else if (x.Is("primary")) c.Pk = 1;
            else if (x.Is("default") && i + 1 < item.Count)
            {
                int n = item[i + 1].Kind == K.Word && i + 2 < item.Count && item[i + 2].Kind == K.Group ? 2 : 1;
                c.Default = DefaultSql(item.GetRange(i + 1, n), c.Type);
                i += n;
            }
        }
        return c;
    }

    static string DefaultSql(List<Node> expr, string type)
    {
        while (expr.Count == 1 && expr[0].Kind == K.Group) expr = expr[0].Kids;
        if (expr.Count == 1 && expr[0].Kind == K.Str)
        {
            object v = TSql.IsDateType(type) ? TSql.DateValue(expr[0].Text) : TSql.IsBitType(type) ? TSql.BitValue(expr[0].Text) : expr[0].Text;
            expr = new List<Node> { v is long l ? new Node(K.Num, l.ToString()) : new Node(K.Str, (string)v) };
        }
        return TSql.Render(expr);
    }

    static List<string> KeyColumns(List<Node> item) =>
        TSql.Commas(item.First(n => n.Kind == K.Group).Kids).Where(c => c.Count > 0).Select(c => c[0].Text).ToList();

    // ---------------------------------------------------------------- DDL

    Result CreateTable(List<Node> st)
    {
        string table = st[2].Text;
        if (Columns(table) != null) throw new TsqlError(2714, $"There is already an object named '{table}' in the database.");
        if (st.Count < 4 || st[3].Kind != K.Group) throw new TsqlError(102, $"Incorrect syntax near '{table}'.");
        var cols = new List<ColumnDef>();
        var keys = new List<(bool Primary, string Name, List<string> Columns)>();
        foreach (var item in TSql.Commas(st[3].Kids).Where(x => x.Count > 0))
        {
            int k = item[0].Is("constraint") ? 2 : 0;
            // Table-level FOREIGN KEY and CHECK constraints are discarded, and ParseColumn skips
            // column-level ones, so nothing enforces them, unlike SQL Server.
            if (item[k].Is("primary") || item[k].Is("unique")) keys.Add((item[k].Is("primary"), k == 2 ? item[1].Text : null, KeyColumns(item)));
            else if (!item[k].Is("foreign") && !item[k].Is("check")) cols.Add(ParseColumn(item));
        }
        var later = new List<(bool, string, List<string>)>();
        foreach (var key in keys)
        {
            if (key.Primary && !cols.Any(c => c.Identity || c.Pk > 0))
                for (int n = 0; n < key.Columns.Count; n++) cols.Find(c => c.Name.Equals(key.Columns[n], StringComparison.OrdinalIgnoreCase)).Pk = n + 1;
            else later.Add(key);
        }
        Exec(CreateSql(table, cols));
        foreach (var (primary, name, columns) in later) AddKey(table, name ?? $"{(primary ? "PK" : "UQ")}_{table}", columns, primary);
        return Done();
    }

    void AddKey(string table, string name, List<string> columns, bool primary)
    {
        var id = Columns(table).Find(c => c.Identity);
        if (primary && id != null && columns.Count == 1 && columns[0].Equals(id.Name, StringComparison.OrdinalIgnoreCase)) return;
        Exec($"CREATE UNIQUE INDEX {TSql.Quote(name)} ON {TSql.Quote(table)} ({string.Join(", ", columns.Select(TSql.Quote))})");
    }

    Result CreateIndex(List<Node> st)
    {
        int i = 1;
        bool unique = false;
        while (i < st.Count && (st[i].Is("unique") || st[i].Is("clustered") || st[i].Is("nonclustered"))) unique |= st[i++].Is("unique");
        if (i + 4 >= st.Count || !st[i].Is("index") || !st[i + 2].Is("on") || st[i + 4].Kind != K.Group)
            throw new TsqlError(102, $"Incorrect syntax near '{st.ElementAtOrDefault(i)?.Text}'.");
        string name = st[i + 1].Text, table = st[i + 3].Text;
        if (Columns(table) == null) throw new TsqlError(1088, $"Cannot find the object \"{table}\" because it does not exist or you do not have permissions.");
        if (Scalar("SELECT count(*) FROM sqlite_master WHERE type='index' AND name=$a COLLATE NOCASE", name) is not 0L)
            throw new TsqlError(1913, $"The operation failed because an index or statistics with name '{name}' already exists on table '{table}'.");
        // Only the column list and DESC are used. Anything after the list, such as INCLUDE or a
        // WHERE filter, is ignored, so a filtered unique index here applies to every row, unlike
        // in SQL Server.
        var cols = TSql.Commas(st[i + 4].Kids).Select(c => TSql.Quote(c[0].Text) + (c.Count > 1 && c[1].Is("desc") ? " DESC" : ""));
        Exec($"CREATE {(unique ? "UNIQUE " : "")}INDEX {TSql.Quote(name)} ON {TSql.Quote(table)} ({string.Join(", ", cols)})");
        return Done();
    }

    Result DropTable(List<Node> st)
    {
        bool ifExists = st.Count > 3 && st[2].Is("if") && st[3].Is("exists");
        foreach (var item in TSql.Commas(st.Skip(ifExists ? 4 : 2).ToList()).Where(x => x.Count > 0))
        {
            string table = item[^1].Text;
            if (Columns(table) == null)
            {
                if (ifExists) continue;
                throw new TsqlError(3701, $"Cannot drop the table '{table}', because it does not exist or you do not have permission.");
            }
            Exec($"DROP TABLE {TSql.Quote(table)}");
        }
        return Done();
    }

    Result AlterTable(List<Node> st)
    {
        string table = st[2].Text;
        var cols = Columns(table) ?? throw new TsqlError(4902, $"Cannot find the object \"{table}\" because it does not exist or you do not have permissions.");
        int i = 3;
        while (i < st.Count && (st[i].Is("with") || st[i].Is("nocheck") || st[i].Is("check"))) i++;
        // ALTER TABLE ... [NO]CHECK CONSTRAINT is accepted and does nothing, where SQL Server
        // would switch checking of that constraint on or off.
        if (i >= st.Count || st[i].Is("constraint")) return Done();               // [NO]CHECK CONSTRAINT ...
        var verb = st[i++];
        var rest = st.Skip(i).ToList();
        ColumnDef find(string name) => cols.Find(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        if (verb.Is("add"))
        {
            var added = new List<ColumnDef>();
            foreach (var item in TSql.Commas(rest).Where(x => x.Count > 0))
            {
                int k = item[0].Is("constraint") ? 2 : 0;
                string name = k == 2 ? item[1].Text : null;
                if (item[k].Is("primary") || item[k].Is("unique"))
                    AddKey(table, name ?? $"PK_{table}", KeyColumns(item), item[k].Is("primary"));
                else if (item[k].Is("default"))
                {
                    int f = TSql.IndexOfWord(item, "for");
                    var col = f > 0 && f + 1 < item.Count ? find(item[f + 1].Text) : null;
                    if (col == null) throw new TsqlError(1752, $"Column '{item.ElementAtOrDefault(f + 1)?.Text}' in table '{table}' is invalid for creating a default constraint.");
                    var changed = cols.Select(c => c.Copy()).ToList();
                    changed[cols.IndexOf(col)].Default = DefaultSql(item.GetRange(k + 1, f - k - 1), col.Type);
                    Rebuild(table, changed);
                    cols = Columns(table);
                }
                else if (!item[k].Is("foreign") && !item[k].Is("check"))
                {
                    var c = ParseColumn(item);
                    if (find(c.Name) != null || added.Any(a => a.Name.Equals(c.Name, StringComparison.OrdinalIgnoreCase)))
                        throw new TsqlError(2705, $"Column names in each table must be unique. Column name '{c.Name}' in table '{table}' is specified more than once.");
                    added.Add(c);
                }
            }
            foreach (var c in added) AddColumn(table, c);
        }
        else if (verb.Is("alter") && rest.Count > 1 && rest[0].Is("column"))
        {
            var def = ParseColumn(rest.Skip(1).ToList());
            var old = find(def.Name) ?? throw new TsqlError(4924, $"ALTER TABLE ALTER COLUMN failed because column '{def.Name}' does not exist in table '{table}'.");
            def.Name = old.Name; def.Identity = old.Identity; def.Pk = old.Pk; def.Default ??= old.Default;
            Rebuild(table, cols.Select(c => c == old ? def : c).ToList());
        }
        else if (verb.Is("drop") && rest.Count > 1 && rest[0].Is("constraint"))
        {
            // Dropping a constraint here only removes an index of that name. An unknown name is
            // silently ignored, while SQL Server reports that it is not a constraint. Dropping a
            // DEFAULT constraint leaves the default on the column, where SQL Server removes it.
            if (Scalar("SELECT count(*) FROM sqlite_master WHERE type='index' AND name=$a COLLATE NOCASE", rest[1].Text) is not 0L)
                Exec($"DROP INDEX {TSql.Quote(rest[1].Text)}");
        }
        else if (verb.Is("drop"))
        {
            var names = TSql.Commas(rest.SkipWhile(n => n.Is("column")).ToList()).Where(x => x.Count > 0).Select(x => x[^1].Text).ToList();
            foreach (var n in names)
                if (find(n) == null) throw new TsqlError(4924, $"ALTER TABLE DROP COLUMN failed because column '{n}' does not exist in table '{table}'.");
            Rebuild(table, cols.Where(c => !names.Contains(c.Name, StringComparer.OrdinalIgnoreCase)).ToList());
        }
        else throw new TsqlError(102, $"Incorrect syntax near '{verb.Text}'.");
        return Done();
    }

    void AddColumn(string table, ColumnDef c)
    {
        // A NOT NULL column added without a default is made nullable here. SQL Server adds it NOT
        // NULL to an empty table and refuses it on a table with rows.
        if (c.Default == null) c.NotNull = false;       // SQLite cannot add a NOT NULL column without a default
        string add(ColumnDef x) => $"ALTER TABLE {TSql.Quote(table)} ADD COLUMN {ColumnSql(x)}";
        try { Exec(add(c)); }
        catch (SqliteException e) when (e.Message.Contains("non-constant default"))
        {
            var plain = c.Copy();
            plain.Default = null; plain.NotNull = false;
            Exec(add(plain));
            Rebuild(table, Columns(table).Select(x => x.Name.Equals(c.Name, StringComparison.OrdinalIgnoreCase) ? c : x).ToList());
        }
    }

    /// SQLite cannot change a column's type or default: copy the table into a new one, keeping rows, indexes and the identity seed.
    void Rebuild(string table, List<ColumnDef> cols)
    {
        var old = Columns(table);
        string common = string.Join(", ", cols.Where(c => old.Any(o => o.Name.Equals(c.Name, StringComparison.OrdinalIgnoreCase))).Select(c => TSql.Quote(c.Name)));
        var indexes = new List<string>();
        using (var cmd = db.CreateCommand())
        {
            cmd.CommandText = "SELECT sql FROM sqlite_master WHERE type='index' AND tbl_name=$a COLLATE NOCASE AND sql IS NOT NULL";
            cmd.Parameters.AddWithValue("$a", table);
            using var r = cmd.ExecuteReader();
            while (r.Read()) indexes.Add(r.GetString(0));
        }
        object seq = Scalar("SELECT count(*) FROM sqlite_master WHERE name='sqlite_sequence'") is 0L ? null
            : Scalar("SELECT seq FROM sqlite_sequence WHERE name=$a COLLATE NOCASE", table);
        Exec("SAVEPOINT rebuild");
        try
        {
            Exec(CreateSql("__rebuild", cols));
            Exec($"INSERT INTO \"__rebuild\" ({common}) SELECT {common} FROM {TSql.Quote(table)}");
            Exec($"DROP TABLE {TSql.Quote(table)}");
            Exec($"ALTER TABLE \"__rebuild\" RENAME TO {TSql.Quote(table)}");
            // An index on a dropped column is silently lost here, whereas SQL Server refuses DROP
            // COLUMN while an index uses that column.
            foreach (var sql in indexes)
                try { Exec(sql); } catch (SqliteException) { /* the index named a dropped column */ }
            if (seq is long n && cols.Any(c => c.Identity))
            {
                Exec("DELETE FROM sqlite_sequence WHERE name=$a COLLATE NOCASE", table);
                Exec($"INSERT INTO sqlite_sequence (name, seq) VALUES ($a, max({n}, (SELECT ifnull(max(rowid), 0) FROM {TSql.Quote(table)})))", table);
            }
            Exec("RELEASE rebuild");
        }
        catch
        {
            Exec("ROLLBACK TO rebuild; RELEASE rebuild");
            throw;
        }
    }

    /// EXEC sp_rename 'dbo.t.c', 'new', 'column'  or  EXEC sp_rename 't', 'new'
    Result Rename(List<Node> st)
    {
        var args = TSql.Commas(st.Skip(2).ToList()).Select(a => a.Count > 0 ? a[^1].Text : "").ToList();
        if (args.Count < 2) throw new TsqlError(201, "Procedure or function 'sp_rename' expects parameter '@newname', which was not supplied.");
        var parts = args[0].Split('.').Select(p => p.Trim().Trim('[', ']')).ToList();
        string type = args.Count > 2 ? args[2].ToLowerInvariant() : "object";
        if (type == "column")
        {
            string table = parts.Count >= 2 ? parts[^2] : "";
            var cols = Columns(table);
            if (cols == null || !cols.Any(c => c.Name.Equals(parts[^1], StringComparison.OrdinalIgnoreCase)))
                throw new TsqlError(15248, "Either the parameter @objname is ambiguous or the claimed @objtype (COLUMN) is wrong.");
            if (cols.Any(c => c.Name.Equals(args[1], StringComparison.OrdinalIgnoreCase)))
                throw new TsqlError(15335, $"Error: The new name '{args[1]}' is already in use as a COLUMN name and would cause a duplicate that is not permitted.");
            Exec($"ALTER TABLE {TSql.Quote(table)} RENAME COLUMN {TSql.Quote(parts[^1])} TO {TSql.Quote(args[1])}");
        }
        else
        {
            // Without 'column', the name is taken as a table, so renaming an index or other object
            // fails with 15248 here, while SQL Server allows it.
            if (Columns(parts[^1]) == null)
                throw new TsqlError(15248, $"Either the parameter @objname is ambiguous or the claimed @objtype ({type.ToUpperInvariant()}) is wrong.");
            Exec($"ALTER TABLE {TSql.Quote(parts[^1])} RENAME TO {TSql.Quote(args[1])}");
        }
        return Done();
    }

    // ---------------------------------------------------------------- helpers

    /// Runs DDL and other statements that return nothing (so the cached schema is dropped).
    void Exec(string sql, string a = null)
    {
        schema.Clear();
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        if (a != null) cmd.Parameters.AddWithValue("$a", a);
        cmd.ExecuteNonQuery();
    }

    object Scalar(string sql, string a = null)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        if (a != null) cmd.Parameters.AddWithValue("$a", a);
        return cmd.ExecuteScalar();
    }
}

/// The T-SQL functions that SQLite lacks, registered on every connection.
static class Functions
{
    public static void Register(SqliteConnection db)
    {
        var inv = CultureInfo.InvariantCulture;
        db.CreateFunction("getdate", () => TSql.DateText(DateTime.Now), false);
        db.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        db.CreateFunction("tsql_dt", (object v) => TSql.DateValue(N(v)), true);
        db.CreateFunction("tsql_bit", (object v) => TSql.BitValue(N(v)), true);
        db.CreateFunction("tsql_str", (object v, object style, long len) => Str(N(v), N(style), len), true);
        db.CreateFunction("year", (object v) => TSql.TryDate(N(v), out var d) ? d.Year : (int?)null, true);
        db.CreateFunction("month", (object v) => TSql.TryDate(N(v), out var d) ? d.Month : (int?)null, true);
        db.CreateFunction("day", (object v) => TSql.TryDate(N(v), out var d) ? d.Day : (int?)null, true);
        db.CreateFunction("len", (object v) => N(v) == null ? null : (int?)Convert.ToString(v, inv).TrimEnd(' ').Length, true);
        // A negative length gives an empty string here; SQL Server's LEFT and RIGHT raise an
        // invalid-length error instead.
        db.CreateFunction("left", (string s, long n) => s?[..(int)Math.Clamp(n, 0, s.Length)], true);
        db.CreateFunction("right", (string s, long n) => s?[^(int)Math.Clamp(n, 0, s.Length)..], true);
        db.CreateFunction("charindex", (string find, string s) => s == null || find == null ? 0 : s.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1, true);
        db.CreateFunction("datediff", (string part, object a, object b) =>
            TSql.TryDate(N(a), out var x) && TSql.TryDate(N(b), out var y) ? DateDiff(part, x, y) : (long?)null, true);
        db.CreateFunction("dateadd", (string part, long n, object v) =>
            TSql.TryDate(N(v), out var d) ? TSql.DateText(DateAdd(part, n, d)) : null, true);
        // Answers only three properties, with fixed text; SQL Server answers many more with the
        // running instance's own values.
        db.CreateFunction("serverproperty", (string name) => name?.ToLowerInvariant() switch
        {
            "productversion" => "15.0.2000.5",
            "productlevel" => "RTM",
            "edition" => "Stand-in on SQLite (not SQL Server)",
            _ => null,
        }, true);
    }

    static object N(object v) => v is DBNull ? null : v;

    static string Str(object v, object style, long len)
    {
        string s;
        // A style outside this table, or no style at all, leaves a date as its stored text. SQL
        // Server formats every valid style, such as 100 as mon dd yyyy hh:miAM.
        string format = style is long st ? st switch
        {
            1 => "MM/dd/yy", 101 => "MM/dd/yyyy", 2 => "yy.MM.dd", 102 => "yyyy.MM.dd", 3 => "dd/MM/yy", 103 => "dd/MM/yyyy",
            11 => "yy/MM/dd", 111 => "yyyy/MM/dd", 12 => "yyMMdd", 112 => "yyyyMMdd", 23 => "yyyy-MM-dd", 8 or 108 => "HH:mm:ss",
            20 or 120 => "yyyy-MM-dd HH:mm:ss", 21 or 25 or 121 => "yyyy-MM-dd HH:mm:ss.fff", 126 => "yyyy-MM-ddTHH:mm:ss.fff",
            _ => null,
        } : null;
        if (v == null) return null;
        if (format != null && v is string && TSql.TryDate(v, out var d)) s = d.ToString(format, CultureInfo.InvariantCulture);
        else if (v is double x) s = x.ToString("R", CultureInfo.InvariantCulture);
        else s = Convert.ToString(v, CultureInfo.InvariantCulture);
        return len > 0 && s.Length > len ? s[..(int)len] : s;
    }

    /// <summary>
    /// An unrecognised datepart counts days here, where SQL Server rejects the statement.
    /// </summary>
    static long DateDiff(string part, DateTime a, DateTime b) => part switch
    {
        "year" or "yy" or "yyyy" => b.Year - a.Year,
        "quarter" or "qq" or "q" => (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3,
        "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
        "week" or "wk" or "ww" => (long)Math.Floor((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7),
        "hour" or "hh" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour,
        "minute" or "mi" or "n" => (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute,
        "second" or "ss" or "s" => (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond,
        "millisecond" or "ms" => (long)(b - a).TotalMilliseconds,
        _ => (b.Date - a.Date).Days,
    };

    static long Trunc(DateTime d, long unit) => d.Ticks - d.Ticks % unit;

    /// <summary>
    /// Likewise, an unrecognised datepart adds days here instead of failing as in SQL Server.
    /// </summary>
    static DateTime DateAdd(string part, long n, DateTime d) => part switch
    {
        "year" or "yy" or "yyyy" => d.AddYears((int)n),
        "quarter" or "qq" or "q" => d.AddMonths((int)n * 3),
        "month" or "mm" or "m" => d.AddMonths((int)n),
        "week" or "wk" or "ww" => d.AddDays(7 * n),
        "hour" or "hh" => d.AddHours(n),
        "minute" or "mi" or "n" => d.AddMinutes(n),
        "second" or "ss" or "s" => d.AddSeconds(n),
        "millisecond" or "ms" => d.AddMilliseconds(n),
        _ => d.AddDays(n),
    };
}
