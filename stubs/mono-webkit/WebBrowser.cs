// STAND-IN: not a renderer. Mono's System.Windows.Forms.WebBrowser hands all of its work to a
// Mono.WebBrowser.IWebBrowser engine; with MONO_BROWSER_ENGINE=webkit, Mono.WebBrowser.Manager loads
// the assembly mono-webkit and creates Mono.WebKit.WebBrowser. This class is that engine for these machines:
// it keeps the history, reads each page through WebRequest and raises the engine's load events,
// but draws nothing and has no document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    /// <summary>
    /// A browser engine that navigates, keeps the history and loads pages, without rendering them
    /// </summary>
    public class WebBrowser : IWebBrowser, INavigation
    {
        #region Class Variables
        private const string HOME_PAGE = "about:blank";
        private List<string> m_history = new List<string>();
        private int m_current = -1;
        private int m_loadNumber = 0;
        #endregion

        #region Events
#pragma warning disable 0067
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;
#pragma warning restore 0067
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        #endregion

        #region IWebBrowser
        /// <summary>
        /// Mono's WebBrowser wires its events only when this answers true
        /// </summary>
        public bool Load(IntPtr handle, int width, int height)
        {
            return true;
        }

        public void Shutdown() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }
        public void Render(byte[] data) { }
        public void Render(string html) { }
        public void Render(string html, string uri, string contentType) { }
        public void ExecuteScript(string script) { }

        public bool Initialized
        {
            get { return true; }
        }

        public IWindow Window
        {
            get { return null; }
        }

        /// <summary>
        /// Always returns null, whereas a rendering engine has the loaded page's DOM to return, so
        /// code that reads the document gets nothing from this stub.
        /// </summary>
        public IDocument Document
        {
            get { return null; }
        }

        public bool Offline { get; set; }

        public INavigation Navigation
        {
            get { return this; }
        }
        #endregion

        #region INavigation
        public bool CanGoBack
        {
            get { return m_current > 0; }
        }

        public bool CanGoForward
        {
            get { return m_current < m_history.Count - 1; }
        }

        public int HistoryCount
        {
            get { return m_history.Count; }
        }

        public bool Back()
        {
            if (!CanGoBack)
                return false;
            m_current--;
            loadCurrent();
            return true;
        }

        public bool Forward()
        {
            if (!CanGoForward)
                return false;
            m_current++;
            loadCurrent();
            return true;
        }

        public void Home()
        {
            Go(HOME_PAGE);
        }

        public void Reload()
        {
            if (m_current >= 0)
                loadCurrent();
        }

        public void Reload(ReloadOption option)
        {
            Reload();
        }

        /// <summary>
        /// Drop the load that has not run yet
        /// </summary>
        public void Stop()
        {
            // Only a load still waiting in the posted queue is dropped: a real WebKit engine halts
            // a load that is under way, but here a load already inside load() runs to its end and
            // raises all its events.
            m_loadNumber++;
        }

        public void Go(int index) { }
        public void Go(int index, bool relative) { }
        public void Go(string url, LoadFlags flags) { }

        /// <summary>
        /// Drop the forward history, add the url and load it
        /// </summary>
        public void Go(string url)
        {
            m_history.RemoveRange(m_current + 1, m_history.Count - m_current - 1);
            m_history.Add(url);
            m_current++;
            loadCurrent();
        }
        #endregion

        #region Loading
        /// <summary>
        /// Post the load of the current entry to the caller's SynchronizationContext, so that it runs,
        /// as a real engine's does, after the call has returned
        /// </summary>
        private void loadCurrent()
        {
            string url = m_history[m_current];
            int loadNumber = ++m_loadNumber;
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            context.Post(delegate
            {
                if (loadNumber == m_loadNumber)
                    load(url);
            }, null);
        }

        private void load(string url)
        {
            LoadStartedEventArgs started = new LoadStartedEventArgs(url, null);
            if (LoadStarted != null)
                LoadStarted(this, started);
            if (started.Cancel)
                return;
            setStatus("Opening " + url);

            string status = "Done";
            try
            {
                if (url != HOME_PAGE)
                {
                    // The whole page is read on the thread that the load was posted to, which
                    // blocks that thread until the response ends; a real engine loads without
                    // holding up the UI thread.
                    readPage(url);
                }
            }
            catch (System.Exception ex)
            {
                status = ex.Message;
            }

            if (SecurityChanged != null)
                SecurityChanged(this, new SecurityChangedEventArgs(
                    url.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? SecurityLevel.Secure : SecurityLevel.Insecure));
            if (LoadCommited != null)
                LoadCommited(this, new LoadCommitedEventArgs(url));
            setStatus(status);
            if (LoadFinished != null)
                LoadFinished(this, new LoadFinishedEventArgs(url));
        }

        private void readPage(string url)
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (Stream page = response.GetResponseStream())
            {
                byte[] buffer = new byte[8192];
                int read = 0;
                int count;
                while ((count = page.Read(buffer, 0, buffer.Length)) > 0)
                    read += count;
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(read,
                        response.ContentLength > 0 ? (int)response.ContentLength : read));
            }
        }

        private void setStatus(string message)
        {
            if (StatusChanged != null)
                StatusChanged(this, new StatusChangedEventArgs(message, 0));
        }
        #endregion
    }
}
