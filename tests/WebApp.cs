/*
 * Runs the web application as a child process for a whole test collection. The constructor picks a
 * free loopback port, launches the run script in a new session with PORT set, and polls the home
 * page until it answers. Tests reach the app through one shared HttpClient that keeps cookies and
 * does not follow redirects. Dispose terminates the script's whole process group.
 */
namespace Movies.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Xunit;

    /// <summary>
    /// Starts 002_MoviesWeb/run once on a free port and stops its process group at the end.
    /// </summary>
    public sealed class WebApp : IDisposable
    {
        private readonly Process run;
        private readonly HttpClient client;

        public WebApp()
        {
            // Binding to port 0 lets the operating system choose a free port; the listener is
            // stopped so the app can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // setsid makes the script the leader of a new session, so its process id is also the
            // process group id that Dispose signals.
            var start = new ProcessStartInfo("setsid", Path.Combine(Root(), "002_MoviesWeb", "run")) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            run = Process.Start(start);
            // Redirects are not followed so tests can assert on 302 responses, and the cookie
            // container carries cookies from one request to the next.
            client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
            {
                BaseAddress = new Uri("http://127.0.0.1:" + port)
            };
            // Waits at most about 300 seconds and stops early if the script exits; the constructor
            // returns in either case.
            for (var tries = 0; tries < 300 && !run.HasExited; tries++)
            {
                try
                {
                    // Connection errors surface through .Result as AggregateException, which is
                    // caught so polling goes on.
                    if (client.GetAsync("/").Result.IsSuccessStatusCode) break;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(1000);
            }
        }

        public async Task<string> Get(string path)
        {
            return await client.GetStringAsync(path);
        }

        public async Task<HttpResponseMessage> Post(string path, string form)
        {
            return await client.PostAsync(path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
        }

        public async Task<HttpResponseMessage> Send(string path)
        {
            return await client.GetAsync(path);
        }

        /// <summary>
        /// The id in the first Details link after the given text on a list page.
        /// </summary>
        public async Task<int> IdOf(string list, string text)
        {
            // The lazy [\s\S]*? crosses line breaks and stops at the nearest Details link after
            // the text, so "Al Na1b2c3d4 ... /Details/7" yields 7.
            var match = Regex.Match(await Get(list), Regex.Escape(text) + @"[\s\S]*?/Details/(\d+)");
            Assert.True(match.Success, text + " is not on " + list);
            return int.Parse(match.Groups[1].Value);
        }

        public void Dispose()
        {
            client.Dispose();
            // The negative id in "kill -TERM -- -id" addresses the process group that setsid
            // created, so the script's children stop as well.
            Process.Start(new ProcessStartInfo("kill", "-TERM -- -" + run.Id) { UseShellExecute = false }).WaitForExit();
        }

        private static string Root([CallerFilePath] string file = "")
        {
            // This source file's compile-time path lies in tests/, so going up two directory
            // levels gives the repository root.
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }
    }

    /// <summary>
    /// Test classes in the "web" collection share one WebApp instance, created once and disposed
    /// after all of them have run.
    /// </summary>
    [CollectionDefinition("web")]
    public class WebCollection : ICollectionFixture<WebApp>
    {
    }
}
