// TSql.cs: part of the SQL Server stand-in for this project (not a product): a T-SQL tokenizer and the
// rewriting of the T-SQL that the web application sends into SQL that SQLite runs.
using System.Globalization;
using System.Text;

/// <summary>
/// Parse turns T-SQL text into nodes, with each parenthesised part nested as a Group and dbo
/// prefixes removed. Split cuts a batch into statements. Rewriter then rewrites each DML statement
/// for SQLite. It first records the tables named after FROM, JOIN, UPDATE and INTO so it can look
/// up column types. Next it rewrites expressions from the innermost group outwards. Finally it
/// fixes INSERT values, names SELECT columns and recasts UPDATE ... FROM as subqueries.
/// </summary>
enum K { Word, Ident, Str, Num, Var, Op, Comma, Dot, Group }

/// A token, or (Kind Group) a parenthesised list of nodes.
sealed class Node
{
    public K Kind;
    public string Text;
    public List<Node> Kids;

    public Node(K kind, string text, List<Node> kids = null) { Kind = kind; Text = text; Kids = kids; }
    public static Node W(string w) => new Node(K.Word, w);
    public static Node G(List<Node> kids) => new Node(K.Group, "()", kids);

    public bool Is(string word) => Kind == K.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string op) => Kind == K.Op && Text == op;
    /// An identifier: [quoted], "quoted" or a word that is not a keyword.
    public bool IsName => Kind == K.Ident || (Kind == K.Word && !TSql.Keywords.Contains(Text));
}

sealed class TsqlError : Exception
{
    public readonly int Number;
    public TsqlError(int number, string message) : base(message) { Number = number; }
}

static class TSql
{
    public static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase) {
        "select", "from", "where", "and", "or", "not", "on", "join", "inner", "left", "right", "full", "outer", "cross",
        "group", "by", "order", "having", "union", "all", "distinct", "top", "as", "set", "values", "into", "insert",
        "update", "delete", "is", "null", "like", "in", "between", "exists", "case", "when", "then", "else", "end",
        "asc", "desc", "with", "limit", "over", "except", "intersect", "percent", "collate", "default", "primary",
        "key", "constraint", "identity", "unique", "clustered", "nonclustered", "references", "foreign", "check" };

    // ---------------------------------------------------------------- tokens

    public static List<Node> Parse(string sql)
    {
        var stack = new Stack<List<Node>>();
        var cur = new List<Node>();
        int i = 0, n = sql.Length;
        while (i < n)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && sql[i + 1] == '*')
            {
                int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = e < 0 ? n : e + 2; continue;
            }
            if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                int j = i + 1;
                while (true)
                {
                    if (j >= n) throw new TsqlError(105, $"Unclosed quotation mark after the character string '{sb}'.");
                    if (sql[j] == close)
                    {
                        if (j + 1 < n && sql[j + 1] == close) { sb.Append(close); j += 2; continue; }
                        break;
                    }
                    sb.Append(sql[j++]);
                }
                cur.Add(new Node(c == '\'' ? K.Str : K.Ident, sb.ToString()));
                i = j + 1; continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                int j = i;
                while (j < n && (char.IsDigit(sql[j]) || sql[j] == '.')) j++;
                if (j < n && (sql[j] == 'e' || sql[j] == 'E') && j + 1 < n && (char.IsDigit(sql[j + 1]) || sql[j + 1] == '-' || sql[j + 1] == '+'))
                {
                    j += 2;
                    while (j < n && char.IsDigit(sql[j])) j++;
                }
                cur.Add(new Node(K.Num, sql[i..j])); i = j; continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                int j = i + 1;
                while (j < n && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '@' || sql[j] == '#' || sql[j] == '$')) j++;
                string w = sql[i..j];
                cur.Add(c == '@' ? new Node(K.Var, w.ToLowerInvariant()) : new Node(K.Word, w));
                i = j; continue;
            }
            i++;
            switch (c)
            {
                case '(': stack.Push(cur); cur = new List<Node>(); break;
                case ')':
                    if (stack.Count == 0) throw new TsqlError(102, "Incorrect syntax near ')'.");
                    var g = Node.G(cur); cur = stack.Pop(); cur.Add(g); break;
                case ',': cur.Add(new Node(K.Comma, ",")); break;
                case '.': cur.Add(new Node(K.Dot, ".")); break;
                case ';': cur.Add(new Node(K.Op, ";")); break;
                default:
                    string op = c.ToString();
                    if (i < n && "<>!".Contains(c) && "=<>".Contains(sql[i])) op += sql[i++];
                    cur.Add(new Node(K.Op, op)); break;
            }
        }
        if (stack.Count > 0) throw new TsqlError(102, "Incorrect syntax near '('.");
        DropDbo(cur);
        return cur;
    }

    /// [dbo].[t] and dbo.t become t, at every depth.
    static void DropDbo(List<Node> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Kids != null) DropDbo(list[i].Kids);
            else if (i + 2 < list.Count && list[i].IsName && list[i].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase)
                     && list[i + 1].Kind == K.Dot && list[i + 2].IsName && (i == 0 || list[i - 1].Kind != K.Dot))
                list.RemoveRange(i, 2);
        }
    }

    public static string Render(IEnumerable<Node> nodes)
    {
        var sb = new StringBuilder();
        Node prev = null;
        foreach (var x in nodes)
        {
            if (prev != null && prev.Kind != K.Dot && x.Kind != K.Dot && x.Kind != K.Comma) sb.Append(' ');
            switch (x.Kind)
            {
                case K.Ident: sb.Append('"').Append(x.Text.Replace("\"", "\"\"")).Append('"'); break;
                case K.Str: sb.Append('\'').Append(x.Text.Replace("'", "''")).Append('\''); break;
                case K.Group: sb.Append('(').Append(Render(x.Kids)).Append(')'); break;
                default: sb.Append(x.Text); break;
            }
            prev = x;
        }
        return sb.ToString();
    }

    public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    // ---------------------------------------------------------------- statements

    /// Splits a batch into statements: on ';' and where a new statement clearly begins without one
    /// (e.g. "SELECT ... SET NO_BROWSETABLE OFF", or INSERTs one per line in a script).
    public static List<List<Node>> Split(List<Node> nodes)
    {
        var result = new List<List<Node>>();
        var cur = new List<Node>();
        for (int i = 0; i < nodes.Count; i++)
        {
            var x = nodes[i];
            if (x.IsOp(";")) { if (cur.Count > 0) result.Add(cur); cur = new List<Node>(); continue; }
            if (cur.Count > 0 && StartsStatement(cur, x, i + 1 < nodes.Count ? nodes[i + 1] : null))
            {
                result.Add(cur); cur = new List<Node>();
            }
            cur.Add(x);
        }
        if (cur.Count > 0) result.Add(cur);
        return result;
    }

    static bool StartsStatement(List<Node> cur, Node x, Node next)
    {
        if (x.Kind != K.Word) return false;
        var first = cur[0];
        var prev = cur[^1];
        if ((x.Is("delete") || x.Is("update")) && prev.Is("on") && !first.Is("set")) return false;   // ON DELETE CASCADE
        if (x.Is("set") && cur.Count > 1 && cur[^2].Is("on") && !first.Is("set")) return false;      // ON UPDATE SET NULL
        switch (x.Text.ToLowerInvariant())
        {
            case "select":
                if (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect")) return false;
                if (first.Is("with")) return false;
                return !(first.Is("insert") && !cur.Any(n => n.Is("values")));
            case "set":
                return !(first.Is("update") && !cur.Skip(1).Any(n => n.Is("set")));
            case "alter": case "drop":
                return next != null && (next.Is("table") || next.Is("index") || next.Is("view") || next.Is("procedure")
                                        || next.Is("proc") || next.Is("function") || next.Is("trigger"));
            case "insert": case "update": case "delete": case "create": case "exec": case "execute":
            case "truncate": case "declare": case "print": case "if": case "begin": case "commit": case "rollback":
                return true;
            default: return false;
        }
    }

    /// Splits a node list on top-level commas.
    public static List<List<Node>> Commas(List<Node> list)
    {
        var r = new List<List<Node>> { new() };
        foreach (var x in list)
            if (x.Kind == K.Comma) r.Add(new List<Node>()); else r[^1].Add(x);
        return r;
    }

    public static int IndexOfWord(List<Node> list, string word, int start = 0)
    {
        for (int i = start; i < list.Count; i++) if (list[i].Is(word)) return i;
        return -1;
    }

    /// Declared type from "[nvarchar] (50)" / "decimal(10, 2)" / "int": lower case, no spaces.
    public static string TypeName(List<Node> list, ref int i)
    {
        string t = list[i++].Text.ToLowerInvariant();
        if (i < list.Count && list[i].Kind == K.Group)
            t += "(" + Render(list[i++].Kids).Replace(" ", "").ToLowerInvariant().Replace("max", "-1") + ")";   // SQLite needs a number
        return t;
    }

    public static bool IsTextType(string t) => t != null && (t.Contains("char") || t.Contains("text") || t == "uniqueidentifier");
    public static bool IsDateType(string t) => t != null && (t.StartsWith("datetime") || t == "date" || t == "smalldatetime");
    public static bool IsBitType(string t) => t == "bit";

    // ---------------------------------------------------------------- values

    public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    public static bool TryDate(object v, out DateTime d)
    {
        d = default;
        if (v is not string s) return false;
        s = s.Trim();
        if (s == "") { d = new DateTime(1900, 1, 1); return true; }
        if (s.Length < 6 || !char.IsDigit(s[0])) return false;
        return DateTime.TryParseExact(s, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
            || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)
            || DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
    }

    /// A value written into or compared with a datetime column, as it is stored.
    public static object DateValue(object v) => TryDate(v, out var d) ? DateText(d) : v;

    /// A value written into or compared with a bit column.
    public static object BitValue(object v) => v switch
    {
        string s when s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) => 1L,
        string s when s.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) => 0L,
        string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) => d != 0 ? 1L : 0L,
        double d => d != 0 ? 1L : 0L,
        long l => l != 0 ? 1L : 0L,
        _ => v
    };
}

/// Rewrites one DML statement (SELECT / INSERT / UPDATE / DELETE) from T-SQL to SQLite.
sealed class Rewriter
{
    readonly Func<string, List<ColumnDef>> columnsOf;       // table -> columns, null when it does not exist
    readonly Func<string, bool> isStringParam;
    readonly Dictionary<string, string> aliases = new(StringComparer.OrdinalIgnoreCase);   // alias -> table
    readonly List<string> tables = new();

    public Rewriter(Func<string, List<ColumnDef>> columnsOf, Func<string, bool> isStringParam)
    {
        this.columnsOf = columnsOf; this.isStringParam = isStringParam;
    }

    public string Rewrite(List<Node> st)
    {
        if (st.Count > 1 && st[0].Is("insert") && !st[1].Is("into")) st.Insert(1, Node.W("INTO"));    // INSERT [dbo].[t] (...)
        if (st.Count > 1 && st[0].Is("delete") && !st[1].Is("from")) st.Insert(1, Node.W("FROM"));    // DELETE t WHERE ...
        CollectTables(st);
        Walk(st);
        if (st[0].Is("insert")) InsertValues(st);
        if (st[0].Is("select")) NameColumns(st);
        if (st[0].Is("update") && TSql.IndexOfWord(st, "from") > 0) return UpdateFrom(st);
        return TSql.Render(st);
    }

    // ------------------------------------------------------------ tables and column types

    void CollectTables(List<Node> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Kids != null) { CollectTables(list[i].Kids); continue; }
            if (!(list[i].Is("from") || list[i].Is("join") || list[i].Is("update") || list[i].Is("into"))) continue;
            int j = i + 1;
            while (j < list.Count)
            {
                j = TableRef(list, j);
                if (!list[i].Is("from") || j >= list.Count || list[j].Kind != K.Comma) break;
                j++;
            }
        }
    }

    /// Reads "name [AS] [alias]" or "(subquery) [AS] alias" at j; returns the index after it.
    int TableRef(List<Node> list, int j)
    {
        if (j >= list.Count) return j;
        string table = null;
        if (list[j].IsName) table = list[j++].Text;
        else if (list[j].Kind == K.Group) j++;
        else return j;
        if (j < list.Count && list[j].Is("as")) j++;
        string alias = table;
        if (j < list.Count && list[j].IsName) alias = list[j++].Text;
        if (table != null) tables.Add(table);
        if (alias != null) aliases[alias] = table;
        return j;
    }

    string ColumnType(string qualifier, string column)
    {
        IEnumerable<string> candidates = qualifier == null ? tables
            : aliases.TryGetValue(qualifier, out var t) ? (t == null ? Array.Empty<string>() : new[] { t }) : new[] { qualifier };
        foreach (var table in candidates)
        {
            var col = columnsOf(table)?.Find(c => c.Name.Equals(column, StringComparison.OrdinalIgnoreCase));
            if (col != null) return col.Type;
        }
        return null;
    }

    /// The column named by the identifier chain ending at list[end] ("c" or "a.c"), or null.
    string ColumnTypeAt(List<Node> list, int end)
    {
        if (end < 0 || end >= list.Count || !list[end].IsName) return null;
        if (end + 1 < list.Count && list[end + 1].Kind == K.Group) return null;   // function call
        if (end >= 2 && list[end - 1].Kind == K.Dot) return list[end - 2].IsName ? ColumnType(list[end - 2].Text, list[end].Text) : null;
        return ColumnType(null, list[end].Text);
    }

    // ------------------------------------------------------------ expressions

    void Walk(List<Node> list)
    {
        foreach (var x in list) if (x.Kids != null) Walk(x.Kids);
        Concatenation(list);
        Functions(list);
        Comparisons(list);
        Top(list);
    }

    /// T-SQL '+' joins strings: a run a + b + c becomes a || b || c when one operand is a string.
    void Concatenation(List<Node> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsOp("+")) continue;
            var plusses = new List<int>();
            bool text = IsString(list, OperandStart(list, i - 1), i - 1);
            int j = i;
            while (j < list.Count && list[j].IsOp("+"))
            {
                plusses.Add(j);
                int end = OperandEnd(list, j + 1);
                if (end < 0) break;
                text |= IsString(list, j + 1, end);
                j = end + 1;
            }
            if (text) foreach (int p in plusses) list[p] = new Node(K.Op, "||");
            i = j;
        }
    }

    static int OperandStart(List<Node> list, int end)
    {
        if (end < 0) return -1;
        int s = end;
        if (list[s].Kind == K.Group && s > 0 && (list[s - 1].IsName || list[s - 1].Is("left") || list[s - 1].Is("right"))) s--;   // f(...)
        while (s >= 2 && list[s - 1].Kind == K.Dot && list[s - 2].IsName) s -= 2;              // a.b
        return s;
    }

    static int OperandEnd(List<Node> list, int start)
    {
        if (start >= list.Count) return -1;
        int e = start;
        if (list[e].IsOp("-") || list[e].IsOp("+")) e++;
        while (e + 2 < list.Count && list[e].IsName && list[e + 1].Kind == K.Dot) e += 2;
        if (e + 1 < list.Count && list[e].Kind == K.Word && list[e + 1].Kind == K.Group) e++;
        return e < list.Count ? e : -1;
    }

    bool IsString(List<Node> list, int start, int end)
    {
        if (start < 0 || end < start) return false;
        var last = list[end];
        if (start == end)
            return last.Kind switch
            {
                K.Str => true,
                K.Var => isStringParam(last.Text),
                K.Group => last.Kids.Any(k => k.IsOp("||")) || (last.Kids.Count > 0 && IsString(last.Kids, 0, last.Kids.Count - 1)),
                _ => last.IsName && TSql.IsTextType(ColumnTypeAt(list, end)),
            };
        if (last.Kind == K.Group && list[end - 1].Kind == K.Word)
        {
            string f = list[end - 1].Text.ToLowerInvariant();
            if (f is "cast")
            {
                int a = TSql.IndexOfWord(last.Kids, "as");
                return a >= 0 && a + 1 < last.Kids.Count && TSql.IsTextType(last.Kids[a + 1].Text.ToLowerInvariant());
            }
            if (f is "convert") return last.Kids.Count > 0 && TSql.IsTextType(last.Kids[0].Text.ToLowerInvariant());
            if (f is "isnull" or "ifnull" or "coalesce") return last.Kids.Count > 0 && IsString(last.Kids, 0, OperandEnd(last.Kids, 0));
            return f is "ltrim" or "rtrim" or "upper" or "lower" or "substring" or "left" or "right" or "replace" or "newid";
        }
        return last.IsName && TSql.IsTextType(ColumnTypeAt(list, end));
    }

    /// Functions SQLite lacks or spells differently; the rest (getdate, len, year, ...) are registered as functions.
    void Functions(List<Node> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var x = list[i];
            if (x.Kind == K.Var)
            {
                switch (x.Text)
                {
                    case "@@version": list[i] = new Node(K.Str, Engine.Version); break;
                    // last_insert_rowid() gives the rowid of the last insert on the connection
                    // whether or not the table has an identity column, and keeps its old value
                    // otherwise; SQL Server's @@IDENTITY is NULL when the statement produced no
                    // identity value.
                    case "@@identity": list[i] = Node.W("last_insert_rowid"); list.Insert(i + 1, Node.G(new())); break;
                    // changes() counts only the rows changed by the last INSERT, UPDATE or DELETE,
                    // whereas SQL Server's @@ROWCOUNT also counts the rows a SELECT returned.
                    case "@@rowcount": list[i] = Node.W("changes"); list.Insert(i + 1, Node.G(new())); break;
                }
                continue;
            }
            // Every collation name becomes NOCASE, which folds only ASCII letters; SQL Server
            // applies the named collation, so a case- or accent-sensitive collation compares
            // differently here.
            if (x.Is("collate") && i + 1 < list.Count) { list[i + 1] = Node.W("NOCASE"); continue; }
            if (x.Kind != K.Word || i + 1 >= list.Count || list[i + 1].Kind != K.Group) continue;
            var args = list[i + 1].Kids;
            switch (x.Text.ToLowerInvariant())
            {
                // ifnull returns the second value as it is, while SQL Server's ISNULL converts it
                // to the type of the first argument, for example truncating a longer string to
                // that column's length.
                case "isnull": x.Text = "ifnull"; break;
                case "scope_identity": x.Text = "last_insert_rowid"; break;
                case "datediff": case "dateadd": case "datepart": case "datename":
                    if (args.Count > 0 && args[0].Kind == K.Word) args[0] = new Node(K.Str, args[0].Text.ToLowerInvariant());
                    break;
                case "cast":
                {
                    int a = TSql.IndexOfWord(args, "as");
                    if (a < 0 || a + 1 >= args.Count) break;
                    int t = a + 1;
                    string type = TSql.TypeName(args, ref t);
                    if (TSql.IsDateType(type)) { x.Text = "tsql_dt"; args.RemoveRange(a, args.Count - a); }
                    else { args.RemoveRange(a + 1, args.Count - a - 1); args.Add(Node.W(SqliteCast(type))); }
                    break;
                }
                case "convert":
                {
                    var parts = TSql.Commas(args);
                    if (parts.Count < 2 || parts[0].Count == 0) break;
                    int t = 0;
                    string type = TSql.TypeName(parts[0], ref t);
                    var expr = parts[1];
                    var style = parts.Count > 2 ? parts[2] : new List<Node> { Node.W("NULL") };
                    args.Clear();
                    if (TSql.IsTextType(type))
                    {
                        x.Text = "tsql_str";
                        int open = type.IndexOf('(');
                        string len = open < 0 ? "30" : type[(open + 1)..^1];
                        args.AddRange(expr); args.Add(new Node(K.Comma, ",")); args.AddRange(style);
                        args.Add(new Node(K.Comma, ",")); args.Add(new Node(K.Num, len));
                    }
                    else if (TSql.IsDateType(type)) { x.Text = "tsql_dt"; args.AddRange(expr); }
                    else { x.Text = "CAST"; args.AddRange(expr); args.Add(Node.W("AS")); args.Add(Node.W(SqliteCast(type))); }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// decimal, numeric and money become REAL, a binary floating-point value, where SQL Server
    /// keeps an exact decimal with its scale: CAST(2.567 AS decimal(10,2)) gives 2.57 in SQL Server
    /// but stays 2.567 here.
    /// </summary>
    static string SqliteCast(string type) =>
        TSql.IsTextType(type) ? "TEXT"
        : type.Contains("int") || type == "bit" ? "INTEGER"
        : "REAL";

    /// Values compared with (or assigned to) datetime and bit columns take the stored form.
    void Comparisons(List<Node> list)
    {
        for (int i = 1; i + 1 < list.Count; i++)
        {
            var x = list[i];
            if (x.Kind == K.Op && x.Text is "=" or "<>" or "!=" or "<" or ">" or "<=" or ">=")
            {
                Normalise(list, i + 1, ColumnTypeAt(list, i - 1));
                if (list[i - 1].Kind is K.Str or K.Var) Normalise(list, i - 1, ColumnTypeAt(list, i + 1));
            }
            else if (x.Is("between") && i + 3 < list.Count)
            {
                string type = ColumnTypeAt(list, i - 1);
                Normalise(list, i + 1, type);
                int and = TSql.IndexOfWord(list, "and", i + 2);
                if (and > 0 && and + 1 < list.Count) Normalise(list, and + 1, type);
            }
        }
    }

    static void Normalise(List<Node> list, int i, string type)
    {
        bool date = TSql.IsDateType(type), bit = TSql.IsBitType(type);
        if (!date && !bit) return;
        var x = list[i];
        if (x.Kind == K.Str)
        {
            object v = date ? TSql.DateValue(x.Text) : TSql.BitValue(x.Text);
            list[i] = v is long l ? new Node(K.Num, l.ToString()) : new Node(K.Str, (string)v);
        }
        else if (x.Kind == K.Var)
        {
            list[i] = Node.W(date ? "tsql_dt" : "tsql_bit");
            list.Insert(i + 1, Node.G(new List<Node> { x }));
        }
    }

    /// SELECT [DISTINCT] TOP n ... becomes SELECT [DISTINCT] ... LIMIT n.
    static void Top(List<Node> list)
    {
        for (int i = 0; i + 2 < list.Count; i++)
        {
            if (!list[i].Is("select")) continue;
            int t = i + 1;
            if (list[t].Is("distinct") || list[t].Is("all")) t++;
            if (t + 1 >= list.Count || !list[t].Is("top")) continue;
            var count = list[t + 1];
            int n = 2;
            // TOP n PERCENT removes the limit altogether, so every row comes back; SQL Server
            // returns only that percentage of the rows.
            if (t + n < list.Count && list[t + n].Is("percent")) { n++; count = null; }
            // WITH TIES is dropped, so rows that tie with the last one on the ORDER BY are cut off
            // at n; SQL Server includes them.
            if (t + n + 1 < list.Count && list[t + n].Is("with") && list[t + n + 1].Is("ties")) n += 2;
            list.RemoveRange(t, n);
            if (count != null) { list.Add(Node.W("LIMIT")); list.Add(count); }
        }
    }

    // ------------------------------------------------------------ statements

    void InsertValues(List<Node> st)
    {
        int v = TSql.IndexOfWord(st, "values");
        if (v < 0) return;
        int t = TSql.IndexOfWord(st, "insert") + 1;
        if (st[t].Is("into")) t++;
        var columns = columnsOf(st[t].Text);
        if (columns == null) return;
        var names = t + 1 < v && st[t + 1].Kind == K.Group
            ? TSql.Commas(st[t + 1].Kids).Select(c => c.Count > 0 ? c[^1].Text : "").ToList()
            : columns.Select(c => c.Name).ToList();
        for (int r = v + 1; r < st.Count; r++)
        {
            if (st[r].Kind != K.Group) continue;
            var values = TSql.Commas(st[r].Kids);
            for (int k = 0; k < values.Count && k < names.Count; k++)
            {
                if (values[k].Count != 1) continue;
                var col = columns.Find(c => c.Name.Equals(names[k], StringComparison.OrdinalIgnoreCase));
                Normalise(values[k], 0, col?.Type);
            }
            var kids = st[r].Kids;
            kids.Clear();
            for (int k = 0; k < values.Count; k++)
            {
                if (k > 0) kids.Add(new Node(K.Comma, ","));
                kids.AddRange(values[k]);
            }
        }
    }

    /// SQL Server names an expression column without an alias "": give such columns AS "",
    /// and turn the T-SQL alias form "name = expr" into "expr AS name".
    static void NameColumns(List<Node> st)
    {
        int s = 1;
        while (s < st.Count && (st[s].Is("distinct") || st[s].Is("all"))) s++;
        int e = s;
        while (e < st.Count && !(st[e].Kind == K.Word && st[e].Text.ToLowerInvariant() is "from" or "into" or "where" or "group"
                                 or "order" or "having" or "union" or "limit" or "except" or "intersect")) e++;
        var items = TSql.Commas(st.GetRange(s, e - s));
        var output = new List<Node>();
        foreach (var item in items)
        {
            if (output.Count > 0) output.Add(new Node(K.Comma, ","));
            int n = item.Count;
            bool chain = n % 2 == 1 && Enumerable.Range(0, n).All(k => k % 2 == 1 ? item[k].Kind == K.Dot : item[k].IsName || (k == n - 1 && item[k].IsOp("*")));
            if (n == 0 || chain || (n >= 2 && item[n - 2].Is("as"))
                || (n >= 2 && (item[n - 1].IsName || item[n - 1].Kind == K.Str) && item[n - 2].Kind is not (K.Dot or K.Op) && !item[n - 1].Is("end")))
                output.AddRange(item);
            else if (n >= 3 && item[0].IsName && item[1].IsOp("="))
            {
                output.AddRange(item.Skip(2)); output.Add(Node.W("AS")); output.Add(item[0]);
            }
            else
            {
                output.AddRange(item); output.Add(Node.W("AS")); output.Add(new Node(K.Ident, ""));
            }
        }
        st.RemoveRange(s, e - s);
        st.InsertRange(s, output);
    }

    /// UPDATE t SET c = e FROM t a, u b WHERE w: SQLite cannot name the target again in FROM, so
    /// UPDATE t AS __t SET c = (SELECT e FROM t a, u b WHERE (w) AND a.rowid = __t.rowid)
    ///   WHERE __t.rowid IN (SELECT a.rowid FROM t a, u b WHERE w).
    string UpdateFrom(List<Node> st)
    {
        int set = TSql.IndexOfWord(st, "set"), from = TSql.IndexOfWord(st, "from", set), where = TSql.IndexOfWord(st, "where", from);
        if (set < 2 || from < 0) return TSql.Render(st);
        string target = st[set - 1].Text;
        var fromNodes = st.GetRange(from + 1, (where < 0 ? st.Count : where) - from - 1);
        var whereNodes = where < 0 ? new List<Node> { new Node(K.Num, "1") } : st.GetRange(where + 1, st.Count - where - 1);
        var local = new Rewriter(columnsOf, isStringParam);
        local.CollectTables(new List<Node> { Node.W("from") }.Concat(fromNodes).ToList());
        string table = null, alias = null;
        if (local.aliases.TryGetValue(target, out var t) && t != null) { table = t; alias = target; }
        else
        {
            var match = local.aliases.FirstOrDefault(p => string.Equals(p.Value, target, StringComparison.OrdinalIgnoreCase));
            if (match.Key != null) { table = match.Value; alias = match.Key; }
        }
        if (table == null) return TSql.Render(st);   // target not in FROM: SQLite's own UPDATE ... FROM works
        string fromSql = TSql.Render(fromNodes), whereSql = TSql.Render(whereNodes), key = TSql.Quote(alias) + ".rowid";
        var sets = new List<string>();
        foreach (var a in TSql.Commas(st.GetRange(set + 1, from - set - 1)))
        {
            int eq = a.FindIndex(n => n.IsOp("="));
            if (eq < 1) throw new TsqlError(102, "Incorrect syntax near 'SET'.");
            sets.Add($"{TSql.Quote(a[eq - 1].Text)} = (SELECT {TSql.Render(a.Skip(eq + 1))} FROM {fromSql} WHERE ({whereSql}) AND {key} = __t.rowid)");
        }
        return $"UPDATE {TSql.Quote(table)} AS __t SET {string.Join(", ", sets)} WHERE __t.rowid IN (SELECT {key} FROM {fromSql} WHERE {whereSql})";
    }
}
