// Program.cs: a stand-in for Microsoft SQL Server for this project's tests (not a product). SQL Server cannot run
// here, so this program speaks TDS 7.4 on 127.0.0.1 and runs the T-SQL that the web application sends on SQLite,
// one file per database: DIR/<database>.db.
//   dotnet SqlServer.dll --port 14330 --data DIR [--init SCRIPT.sql] [--trace]
// A database that does not exist yet is created and, with --init, first filled by the script (batches separated by
// lines holding only GO); an error in the script is printed with its batch and ends the program with exit code 1.
// --trace prints every statement and its SQLite form to stderr.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

static class Program
{
    static string dataDir, initScript;
    static readonly object openLock = new();

    static int Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = 0;
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == "--trace") { Engine.Trace = true; i--; continue; }
            if (i + 1 >= args.Length) return Usage();
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": dataDir = Path.GetFullPath(args[i + 1]); break;
                case "--init": initScript = Path.GetFullPath(args[i + 1]); break;
                default: return Usage();
            }
        }
        if (port == 0 || dataDir == null) return Usage();
        Directory.CreateDirectory(dataDir);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() => new TdsConnection(client, Open).Run()) { IsBackground = true }.Start();
        }
    }

    static int Usage()
    {
        Console.Error.WriteLine("usage: SqlServer --port PORT --data DIR [--init SCRIPT.sql] [--trace]");
        return 2;
    }

    /// The engine for a database named in a login; a new database is initialised from the script first.
    static Engine Open(string database)
    {
        string name = Regex.Replace(database.ToLowerInvariant(), @"[^\w\-]", "_");
        string path = Path.Combine(dataDir, name + ".db");
        lock (openLock)
        {
            bool created = !File.Exists(path);
            var engine = new Engine(path);
            if (created && initScript != null) Initialise(engine, path);
            return engine;
        }
    }

    static void Initialise(Engine engine, string path)
    {
        var batches = Regex.Split(File.ReadAllText(initScript), @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        engine.Begin();
        foreach (var batch in batches.Where(b => b.Trim().Length > 0))
        {
            try { engine.Execute(batch, null, new List<Result>()); }
            catch (Exception e)
            {
                string error = e is TsqlError t ? $"error {t.Number}: {t.Message}" : e.ToString();
                Console.Error.WriteLine($"{initScript}: {error}\nin the batch:\n{batch.Trim()}");
                engine.Dispose();
                foreach (var f in new[] { path, path + "-wal", path + "-shm" }) File.Delete(f);
                Environment.Exit(1);
            }
        }
        engine.Commit();
    }
}
