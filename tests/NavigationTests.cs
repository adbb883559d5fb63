/*
 * Drives the browser window as a user would. Each test writes two small HTML files to a fresh
 * temporary folder, opens the window on one of them, and waits for the engine's DocumentCompleted
 * event by pumping the message loop. It then checks the URL that loaded and the state of the
 * status and navigation bars. A WindowsFormsSynchronizationContext is installed first, so work
 * posted through the current context runs on this thread during Application.DoEvents. Dispose
 * closes the window and deletes the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WebBrowserTool.Tests
{
    /// <summary>
    /// Browsing through the panel that CreateWebBrowserFormsWindow builds, on small pages that the test writes
    /// </summary>
    public class NavigationTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own GUID-named folder, so tests share no files.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Uri m_page1;
        private readonly Uri m_page2;
        private Form m_window;
        private WebBrowserPanel m_panel;
        private NavigationBar m_navigationBar;
        private NavigationStausBar m_statusBar;

        public NavigationTests()
        {
            Directory.CreateDirectory(m_folder);
            m_page1 = writePage("page1.html");
            m_page2 = writePage("page2.html");
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public void Dispose()
        {
            if (m_window != null)
                m_window.Dispose();
            Directory.Delete(m_folder, true);
        }

        private Uri writePage(string name)
        {
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, "<html><body>" + name + "</body></html>");
            // A Uri made from a full path is a file: URI, the form the assertions compare against.
            return new Uri(path);
        }

        /// <summary>
        /// Open the browser window on the url and wait for its first page
        /// </summary>
        private Uri open(Uri url)
        {
            return waitForDocument(delegate
            {
                m_window = WebBrowserTool.CreateWebBrowserFormsWindow(new Size(800, 600), true, url.AbsoluteUri);
                m_window.Show();
                m_panel = m_window.Controls.OfType<WebBrowserPanel>().Single();
                m_navigationBar = m_panel.Controls.OfType<NavigationBar>().Single();
                m_statusBar = m_panel.Controls.OfType<NavigationStausBar>().Single();
            });
        }

        /// <summary>
        /// Run the action, then pump the message loop until the engine completes a document
        /// </summary>
        private Uri waitForDocument(Action action)
        {
            Uri completed = null;
            action();
            // The handler is attached only after the action has run, which works because loads
            // complete later, in the message loop, and not inside the call. In open() the panel
            // doesn't exist until the action creates it.
            WebBrowserDocumentCompletedEventHandler handler = delegate(object sender, WebBrowserDocumentCompletedEventArgs e) { completed = e.Url; };
            m_panel.BrowserEngine.DocumentCompleted += handler;
            // Gives up after ten seconds and returns null, so a load that never completes fails
            // its assertion instead of hanging the test.
            for (DateTime until = DateTime.Now.AddSeconds(10); completed == null && DateTime.Now < until; Thread.Sleep(10))
                Application.DoEvents();
            // Detached so that a later wait does not also record into this call's variable.
            m_panel.BrowserEngine.DocumentCompleted -= handler;
            return completed;
        }

        private Uri click(int button)
        {
            // The index counts NavigationButtons in the order the bar holds them.
            return waitForDocument(delegate { m_navigationBar.Controls.OfType<NavigationButton>().ElementAt(button).PerformClick(); });
        }

        [Fact]
        public void InitialUrl_Loads()
        {
            Assert.Equal(m_page1, open(m_page1));
            // Once the first page is done, the status reads Done and Stop is disabled because
            // nothing is loading.
            Assert.Equal("Done", m_statusBar.StatusText);
            Assert.False(m_navigationBar.StopButtonEnabled);
        }

        [Fact]
        public void NavigationButtons_MoveThroughTheHistory()
        {
            // These are indexes into the bar's buttons; index 4 is not used by this test.
            const int back = 0, forward = 1, reload = 2, stop = 3, home = 5;
            open(m_page1);
            Assert.Equal(m_page2, waitForDocument(delegate { m_panel.Navigate(m_page2.AbsoluteUri); }));

            Assert.Equal(m_page1, click(back));
            Assert.Equal(m_page2, click(forward));
            Assert.Equal(m_page2, click(reload));
            // With nothing loading, clicking Stop is expected to complete a document on page1, the
            // entry before page2.
            Assert.Equal(m_page1, click(stop));
            // Home is expected to land on about:blank.
            Assert.Equal(new Uri("about:blank"), click(home));
        }

        [Fact]
        public void MissingFile_ShowsTheErrorInTheStatusBar()
        {
            string missing = Path.Combine(m_folder, "missing.html");
            open(new Uri(missing));
            // The failed load must leave an error in the status bar that contains the missing
            // file's path.
            Assert.Contains(missing, m_statusBar.StatusText);
        }
    }
}
