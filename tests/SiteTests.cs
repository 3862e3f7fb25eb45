/*
 * Runs the example site once for all SiteTests and checks its routing over HTTP. ExampleSite
 * starts example/run on fixed ports, polls /index.html until it answers 200, and on disposal sends
 * TERM to the script. Get follows no redirect, so the tests can assert the 302 and Location for
 * missing pages and images.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Ant.Common.Tests
{
    /// <summary>
    /// Starts example/run (mono-fastcgi-server4 behind nginx) on loopback ports and stops it when done.
    /// </summary>
    public class ExampleSite : IDisposable
    {
        /// <summary>
        /// Its port must match the HTTP_PORT passed to example/run below.
        /// </summary>
        public const string Address = "http://127.0.0.1:18081";

        /// <summary>
        /// Bytes as they are sent, so that an image compares with its file.
        /// </summary>
        public static readonly Encoding Bytes = Encoding.GetEncoding("iso-8859-1");

        private readonly Process run;
        private readonly StringBuilder output = new StringBuilder();

        public ExampleSite()
        {
            ProcessStartInfo start = new ProcessStartInfo("bash", "example/run") { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["HTTP_PORT"] = "18081";
            start.EnvironmentVariables["FASTCGI_PORT"] = "19001";
            run = Process.Start(start);
            // Output handlers run on other threads, hence the lock; the captured text goes into
            // the exception if startup fails.
            run.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            run.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            // Starts the asynchronous reads that raise the handlers above, which also keep the
            // redirected pipes drained.
            run.BeginOutputReadLine();
            run.BeginErrorReadLine();
            int status;
            string location;
            // Polls every 500 ms for up to two minutes; a null body means no connection yet, and
            // any status but 200 keeps waiting.
            for (DateTime until = DateTime.Now.AddMinutes(2); Get("/index.html", out status, out location) == null || status != 200; Thread.Sleep(500))
            {
                if (run.HasExited || DateTime.Now > until)
                {
                    // A throwing constructor leaves no fixture to dispose, so the script is
                    // stopped here before the failure is reported.
                    Dispose();
                    throw new Exception("example/run did not answer:\n" + output);
                }
            }
        }

        public static string Root
        {
            get
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                // Climbs from the output folder through parent folders until one holds
                // example/run; TrimEnd keeps a trailing slash from returning the same folder.
                while (!File.Exists(Path.Combine(root, "example", "run")))
                {
                    root = Path.GetDirectoryName(root.TrimEnd('/'));
                }
                return root;
            }
        }

        /// <summary>
        /// The body of a GET that follows no redirect; status is 0 while nothing answers.
        /// </summary>
        public static string Get(string path, out int status, out string location)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address + path);
            request.AllowAutoRedirect = false;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                // An error status arrives as a WebException carrying the response; a refused
                // connection carries none, which gives status 0.
                response = (HttpWebResponse)e.Response;
            }
            if (response == null)
            {
                status = 0;
                location = null;
                return null;
            }
            status = (int)response.StatusCode;
            location = response.Headers["Location"];
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Bytes))
            {
                return reader.ReadToEnd();
            }
        }

        public void Dispose()
        {
            if (!run.HasExited)
            {
                // kill -TERM signals the bash process, and its exit is then awaited for at most 20
                // seconds.
                Process.Start("kill", "-TERM " + run.Id).WaitForExit();
                run.WaitForExit(20000);
            }
        }
    }

    /// <summary>
    /// xUnit makes one ExampleSite for every test in this class and disposes it after the last.
    /// </summary>
    public class SiteTests : IClassFixture<ExampleSite>
    {
        private int status;
        private string location;

        [Fact]
        public void AnExistingHtmlPageIsServed()
        {
            string body = ExampleSite.Get("/index.html", out status, out location);
            Assert.Equal(200, status);
            Assert.Contains("A static page", body);
        }

        [Fact]
        public void AMissingHtmlPageIsRedirectedToItsAspx()
        {
            ExampleSite.Get("/News.html", out status, out location);
            Assert.Equal(302, status);
            Assert.Equal("/News.aspx", location);
        }

        [Fact]
        public void AMissingImageIsRedirectedToNoImg()
        {
            ExampleSite.Get("/UpFile/Missing.jpg", out status, out location);
            Assert.Equal(302, status);
            Assert.Equal("/UpFile/NoImg.jpg", location);
            string image = ExampleSite.Get("/UpFile/NoImg.jpg", out status, out location);
            Assert.Equal(200, status);
            Assert.Equal(File.ReadAllText(Path.Combine(ExampleSite.Root, "example", "UpFile", "NoImg.jpg"), ExampleSite.Bytes), image);
        }

        [Fact]
        public void TheAspxPageShowsTheInnerSettingAndTheDatabaseConfigList()
        {
            string body = ExampleSite.Get("/News.aspx?key=SiteName", out status, out location);
            Assert.Equal(200, status);
            Assert.Contains("Setting: Ant test site", body);
            Assert.Contains("AntMain", body);
            Assert.Contains("AntLog", body);
            // An unknown key leaves the setting text empty before the closing tag.
            Assert.Contains("Setting: </p>", ExampleSite.Get("/News.aspx?key=Unknown", out status, out location));
        }
    }
}
