using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Obvavo.Tests
{
    /// <summary>
    /// 在临时目录复制网站, 用新的空数据库 (按 schema 建立) 和空闲端口启动 start.sh, 结束时停止
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public readonly string Root, Dir, WebRoot, BaseUrl;
        private readonly Process server;
        private bool started;

        public SiteFixture()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            // Walk up from the build output to the folder that holds Obvavo.csproj.
            while (!File.Exists(Path.Combine(Root, "Obvavo.csproj")))
            {
                Root = Path.GetDirectoryName(Root.TrimEnd('/'));
            }
            Dir = Path.Combine(Path.GetTempPath(), "obvavo-test-" + Guid.NewGuid().ToString("N"));
            WebRoot = Path.Combine(Dir, "site");
            Copy(Path.Combine(Root, "src/Obvavo"), WebRoot);
            // Each port comes from binding port 0 on loopback and releasing it.
            int site = FreePort(), db = FreePort(), fcgi = FreePort();
            // The database endpoint in the copied config is rewritten to the chosen port.
            string config = File.ReadAllText(Path.Combine(WebRoot, "Config/53bknet.config")).Replace("127.0.0.1,14330", "127.0.0.1," + db);
            File.WriteAllText(Path.Combine(WebRoot, "Config/53bknet.config"), config);
            // 测试进程中直接调用的库 (FeiShareLibrary) 读取同样的设置
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config"));
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config/53bknet.config"), config);
            BaseUrl = "http://127.0.0.1:" + site + "/";
            var psi = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["NOBUILD"] = "1";
            psi.EnvironmentVariables["SITE_PORT"] = site.ToString();
            psi.EnvironmentVariables["DB_PORT"] = db.ToString();
            psi.EnvironmentVariables["FCGI_PORT"] = fcgi.ToString();
            psi.EnvironmentVariables["WEBROOT"] = WebRoot;
            psi.EnvironmentVariables["RUNDIR"] = Path.Combine(Dir, "run");
            server = Process.Start(psi);
            // Output is drained asynchronously so the redirected pipes never fill up and stall the
            // server.
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // The login page is polled every 500 ms for roughly 150 s, or until the script exits.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (var client = new HttpClient())
                    {
                        if (client.GetAsync(BaseUrl + "admin/login/Default.aspx").Result.StatusCode == HttpStatusCode.OK)
                        {
                            started = true;
                            break;
                        }
                    }
                }
                catch (AggregateException)
                {
                }
                if (i > 300 || server.HasExited)
                {
                    // A constructor that throws leaves no object for xUnit to dispose, so the
                    // server is stopped here.
                    Dispose();
                    throw new Exception("the site did not start: see " + Dir + "/run");
                }
                Thread.Sleep(500);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                // TERM is sent through kill so start.sh can stop what it launched; the wait is
                // capped at 20 s.
                Process.Start("kill", "-TERM " + server.Id).WaitForExit();
                server.WaitForExit(20000);
            }
            // After a failed start the temp folder is kept, so the run logs named in the exception
            // remain.
            if (started)
            {
                Directory.Delete(Dir, true);
            }
        }
    }

    /// <summary>
    /// Both test classes share one site and database. xUnit runs a collection's tests one at a
    /// time, so the setting changes undone in finally blocks don't overlap.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
