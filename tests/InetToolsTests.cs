/*
 * Tests InetTools.IsWebResourceAvailable against a local HttpListener, and
 * WebBrowserTool.IsInternetAvailable against the hosts it tries. Failures are read back from the
 * log file in RegistrySetting.LogDir. The logged helper notes the file's length before running an
 * action and returns only the text appended after it, so lines left by earlier runs don't affect
 * the checks.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SystemSettings;
using Xunit;

namespace WebBrowserTool.Tests
{
    public class InetToolsTests
    {
        /// <summary>
        /// Run the action and return what it added to the log file
        /// </summary>
        private static string logged(Action action)
        {
            string logFile = Path.Combine(RegistrySetting.LogDir, "WebBrowserTool.log");
            long before = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
            action();
            // Returns an empty string when the file still doesn't exist, as happens when nothing
            // has ever been logged.
            return File.Exists(logFile) ? File.ReadAllText(logFile).Substring((int)before) : "";
        }

        /// <summary>
        /// Answer page.html with a page, chunked.html with a chunked page and anything else with 404, until the server stops
        /// </summary>
        private static void serve(HttpListener server)
        {
            try
            {
                // Loops until server.Stop makes GetContext throw; the catch below treats that as
                // the end.
                while (true)
                {
                    HttpListenerContext context = server.GetContext();
                    if (context.Request.Url.AbsolutePath == "/page.html")
                    {
                        byte[] page = System.Text.Encoding.UTF8.GetBytes("<html></html>");
                        // page.html sends a Content-Length, while chunked.html below sends none,
                        // so the second request covers a response whose length is unknown in
                        // advance.
                        context.Response.ContentLength64 = page.Length;
                        context.Response.OutputStream.Write(page, 0, page.Length);
                    }
                    else if (context.Request.Url.AbsolutePath == "/chunked.html")
                    {
                        byte[] page = System.Text.Encoding.UTF8.GetBytes("<html></html>");
                        context.Response.SendChunked = true;
                        context.Response.OutputStream.Write(page, 0, page.Length);
                    }
                    else
                    {
                        // Any other path gets a 404 with an empty body.
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // the server has stopped
            }
        }

        [Fact]
        public void IsWebResourceAvailable_TrueForAServedOrChunkedPage_FalseAndLoggedFor404()
        {
            // Binding port 0 lets the operating system pick a free port, and stopping the listener
            // at once leaves that port for HttpListener to take.
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/";
            freePort.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            // The thread is a background thread, so a serve loop that is still blocked cannot keep
            // the test process alive.
            new Thread(delegate() { serve(server); }) { IsBackground = true }.Start();
            try
            {
                Assert.True(InetTools.IsWebResourceAvailable(prefix + "page.html"));
                Assert.True(InetTools.IsWebResourceAvailable(prefix + "chunked.html"));
                string log = logged(delegate { Assert.False(InetTools.IsWebResourceAvailable(prefix + "missing.html")); });
                // The 404 failure must be logged, with the status code in its text.
                Assert.Contains("404", log);
            }
            finally
            {
                // Stopping the listener ends the serve loop and frees the port even when an
                // assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void IsInternetAvailable_TriesEachHost()
        {
            // Starts as true, so the assertion proves the call returned false rather than the
            // delegate never running.
            bool available = true;
            string log = logged(delegate { available = WebBrowserTool.IsInternetAvailable(); });
            // No host is expected to answer in the test environment. All three hosts must appear
            // in the log, which shows that a failure on one host does not stop the others from
            // being tried.
            Assert.False(available);
            Assert.Contains("www.devicevendor.example", log);
            Assert.Contains("www.serviceprovider.example", log);
            Assert.Contains("www.google.com", log);
        }
    }
}
