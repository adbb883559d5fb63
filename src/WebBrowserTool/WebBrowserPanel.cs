/*
 * Hosts a WebBrowserEngine inside a panel and, when asked, surrounds it with a NavigationBar on
 * top and a NavigationStausBar at the bottom. setupControls wires the bar's button events to
 * engine calls such as GoBack, Refresh and ShowPrintDialog. It also wires the engine's events back
 * to the button states, the status text, the progress bar and the encryption indicator. Those
 * engine subscriptions are made only when the navigation bar is shown, so the handlers that use
 * m_statusBar and m_navigationPanel run only when both exist. Most handlers log exceptions through
 * m_logger instead of throwing them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Resources;
using WebBrowserEngine;

namespace WebBrowserTool
{
    public class WebBrowserPanel : Panel
    {
        /// <summary>
        /// Read once in setupControls to decide whether the bars are created and the engine events
        /// subscribed.
        /// </summary>
        bool m_showNavBar = false;
        private WebBrowserEngine.WebBrowserEngine m_WebBrowserEngine = null;
        private NavigationBar m_navigationPanel = null;
        private NavigationStausBar m_statusBar = null;

        private ApplicationLogger.ApplicationLogger m_logger = null;

        /// <summary>
        /// The logger is built first so that setupControls can log; a null engine throws
        /// ArgumentNullException after size and flag are stored but before any control is added.
        /// </summary>
        public WebBrowserPanel(System.Drawing.Size sz, WebBrowserEngine.WebBrowserEngine engine, bool showNavigationBar)
	    {
            try
            {
                m_logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath,
                    SystemSettings.RegistrySetting.LogDir);
            }
            catch (Exception ex)
            {
                try
                {
                    // Same fallback as in NavigationButton: report to the Application event log,
                    // and ignore failures there.
                    if (!System.Diagnostics.EventLog.SourceExists(ex.Source))
                        System.Diagnostics.EventLog.CreateEventSource(ex.Source, "Application");

                    System.Diagnostics.EventLog.WriteEntry(ex.Source, ex.Message);
                }
                catch (Exception)
                {
                    //without rights to the event log there is nowhere left to report to
                }
            }                    

            this.Size = sz;
            m_showNavBar = showNavigationBar;
            m_WebBrowserEngine = engine;

            if (m_WebBrowserEngine != null)
            {
                setupControls();
            }
            else
            {
                throw new ArgumentNullException();
            }
	    }
        private void setupControls()
        {
            try
            {
                if (m_showNavBar)
                {
                    // The status bar is 22 pixels high and sits 35 pixels above the bottom of the
                    // display area: with a display height of 600 its top is at 600 - 22 - 35 =
                    // 543.
                    m_statusBar = new NavigationStausBar(new System.Drawing.Size(this.Width, 22));
                    this.Controls.Add(m_statusBar);
                    m_statusBar.Width = this.DisplayRectangle.Width;
                    m_statusBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    m_statusBar.Location = new Point(0, this.DisplayRectangle.Height - m_statusBar.Height - 35);

                    // The bar receives the panel's size but keeps its own fixed 50-pixel height;
                    // only its width is then matched to the display area.
                    m_navigationPanel = new NavigationBar(this.Size);
                    m_navigationPanel.Width = this.DisplayRectangle.Width;
                    m_navigationPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    m_navigationPanel.Location = new Point(this.DisplayRectangle.Location.X, this.DisplayRectangle.Location.Y);
                    this.Controls.Add(m_navigationPanel);
                    // TabIndex 0 puts the bar first in the panel's tab order.
                    m_navigationPanel.TabIndex = 0;
                    m_navigationPanel.BackButtonClicked += new NavButtonClicked(navigationPanel_BackButtonClicked);
                    m_navigationPanel.ForwardButtonClicked += new NavButtonClicked(navigationPanel_ForwardButtonClicked);
                    m_navigationPanel.ReloadButtonClicked += new NavButtonClicked(navigationPanel_ReloadButtonClicked);
                    m_navigationPanel.StopButtonClicked += new NavButtonClicked(navigationPanel_StopButtonClicked);
                    m_navigationPanel.PrintButtonClicked += new NavButtonClicked(navigationPanel_PrintButtonClicked);
                    m_navigationPanel.HomeButtonClicked += new NavButtonClicked(navigationPanel_HomeButtonClicked);

                    m_WebBrowserEngine.WebBrowserShortcutsEnabled = true;
                    // DocumentCompleted gets two handlers, run in subscription order: this one
                    // disables stop and resets the cursor, and the one added later hides the
                    // progress bar.
                    m_WebBrowserEngine.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
                    m_WebBrowserEngine.CanGoBackChanged += new EventHandler(browser_CanGoBackChanged);

                    //lisiten to the browser's navigating event so that we can show the progress bar
                    m_WebBrowserEngine.Navigating += new WebBrowserNavigatingEventHandler(browser_Navigating);
                    
                    m_WebBrowserEngine.Navigated += new WebBrowserNavigatedEventHandler(m_WebBrowserEngine_Navigated);

                    //listen to the encryption changed event so that we can determine whether the current page is encrypted
                    m_WebBrowserEngine.EncryptionLevelChanged += new EventHandler(browser_EncryptionLevelChanged);

                    //listen to the CanGoForwardChanged so that we can enable/disable the forward button
                    m_WebBrowserEngine.CanGoForwardChanged += new EventHandler(browser_CanGoForwardChanged);

                    //listen to the StatusTextChanged event so that we can display the current status text
                    m_WebBrowserEngine.StatusTextChanged += new EventHandler(m_WebBrowserEngine_StatusTextChanged);

                    //listen to the ProgressChanged event so that we can show/hide the progress bar given different states
                    m_WebBrowserEngine.ProgressChanged += new WebBrowserProgressChangedEventHandler(m_WebBrowserEngine_ProgressChanged);

                    m_WebBrowserEngine.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(m_WebBrowserEngine_DocumentCompleted);

                    // Button states are seeded from the engine here, since the CanGoBackChanged
                    // and CanGoForwardChanged handlers only react to later changes.
                    m_navigationPanel.BackButtonEnabled = m_WebBrowserEngine.CanGoBack;
                    m_navigationPanel.ForwardButtonEnabled = m_WebBrowserEngine.CanGoForward;
                }              

                // The engine is added in both modes; only its size and position depend on whether
                // the bars exist.
                this.Controls.Add(m_WebBrowserEngine);
                if (m_showNavBar)
                {
                    // The engine fills the space between the bars: in the 600-pixel example with
                    // the 50-pixel bar, its height is 600 - 50 - 22 - 35 = 493 starting at Y 50,
                    // so it ends at 543 where the status bar begins; its width is 15 pixels less
                    // than the display width.
                    m_WebBrowserEngine.Size = new System.Drawing.Size(this.DisplayRectangle.Width - 15, 
                        this.DisplayRectangle.Height - m_navigationPanel.Height - m_statusBar.Height - 35);
                    m_WebBrowserEngine.Location = new System.Drawing.Point(this.DisplayRectangle.X, 
                        this.DisplayRectangle.Y + m_navigationPanel.Height);
                }
                else
                {
                    // Without bars the engine takes the display area less 20 pixels of width and
                    // 40 pixels of height, at the display origin.
                    m_WebBrowserEngine.Size = new System.Drawing.Size(this.DisplayRectangle.Width - 20, this.DisplayRectangle.Height - 40);
                    m_WebBrowserEngine.Location = new System.Drawing.Point(this.DisplayRectangle.X, this.DisplayRectangle.Y);                
                }
                m_WebBrowserEngine.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                this.ResumeLayout();

                // Scroll bars and suppression of script error dialogs apply in both modes.
                m_WebBrowserEngine.ScrollBarsEnabled = true;
                m_WebBrowserEngine.ScriptErrorsSuppressed = true;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        public WebBrowserEngine.WebBrowserEngine BrowserEngine
        {
            get
            {
                // Gives callers direct access to the hosted engine, for example to navigate or
                // read its state.
                return m_WebBrowserEngine;
            }
        }

	    public void Navigate(string url)
	    {
            try
            {
                // A null URL is ignored; errors from the engine's Navigate are logged, not
                // rethrown.
                if (url != null)
                {
                    m_WebBrowserEngine.Navigate(url);
                }
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
	    }

        private void browser_EncryptionLevelChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Only the 40-, 56- and 128-bit levels count as encrypted; any other
                // WebBrowserEncryptionLevel value, such as Mixed or Unknown, reports false.
                if (m_WebBrowserEngine.EncryptionLevel == WebBrowserEncryptionLevel.Bit128 ||
                    m_WebBrowserEngine.EncryptionLevel == WebBrowserEncryptionLevel.Bit40 ||
                    m_WebBrowserEngine.EncryptionLevel == WebBrowserEncryptionLevel.Bit56)
                {
                    m_statusBar.EncryptionStatus(true);
                }
                else
                {
                    m_statusBar.EncryptionStatus(false);
                }
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        private void m_WebBrowserEngine_StatusTextChanged(object sender, EventArgs e)
        {
            // Null or empty status text is skipped, so the status bar keeps the last non-empty
            // message; this handler has no catch block.
            if (m_WebBrowserEngine.StatusText != null && m_WebBrowserEngine.StatusText != "")
            {
                m_statusBar.StatusText = m_WebBrowserEngine.StatusText;
            }
        }

        void m_WebBrowserEngine_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            // The engine reports progress as long values, which are converted to int for the
            // status bar.
            m_statusBar.UpdateNavigationProgress(Convert.ToInt32(e.CurrentProgress), Convert.ToInt32(e.MaximumProgress));
        }

        private void browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                //show the progress bar control            
                m_statusBar.ShowNavigationProgressBar = true;
                m_navigationPanel.StopButtonEnabled = true;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        private void m_WebBrowserEngine_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
        }

        private void m_WebBrowserEngine_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                //hide the progress bar control            
                m_statusBar.ShowNavigationProgressBar = false;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        private void navigationPanel_PrintButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Opens the engine's print dialog; any error is logged.
                m_WebBrowserEngine.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        void navigationPanel_StopButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // After halting the load, the engine moves back to the previous history entry when
                // one exists, so stop also leaves the page being loaded.
                m_WebBrowserEngine.Stop();
                if (m_WebBrowserEngine.CanGoBack)
                {
                    m_WebBrowserEngine.GoBack();
                }
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        void navigationPanel_ReloadButtonClicked(object sender, EventArgs e)
        {
            try
            {
                m_WebBrowserEngine.Refresh();
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        void navigationPanel_ForwardButtonClicked(object sender, EventArgs e)
        {
            try
            {
                m_WebBrowserEngine.GoForward();
                // The forward state is refreshed right after the move; browser_CanGoForwardChanged
                // also updates it when the engine raises that event.
                m_navigationPanel.ForwardButtonEnabled = m_WebBrowserEngine.CanGoForward;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        void navigationPanel_BackButtonClicked(object sender, EventArgs e)
        {
            try
            {
                m_WebBrowserEngine.GoBack();
                // The back state is refreshed right after the move, in addition to the update from
                // browser_CanGoBackChanged.
                m_navigationPanel.BackButtonEnabled = m_WebBrowserEngine.CanGoBack;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        void navigationPanel_HomeButtonClicked(object sender, EventArgs e)
        {
			try{
                m_WebBrowserEngine.GoHome();
			}
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        private void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // End of loading: stop is disabled again, undoing browser_Navigating.
                m_navigationPanel.StopButtonEnabled = false;
                // Resets the mouse cursor to the default arrow once the document has loaded.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        private void browser_CanGoBackChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the back button in step with the engine's history each time the engine
                // reports a change.
                m_navigationPanel.BackButtonEnabled = m_WebBrowserEngine.CanGoBack;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        private void browser_CanGoForwardChanged(object sender, System.EventArgs e)
        {
            try
            {
                m_navigationPanel.ForwardButtonEnabled = m_WebBrowserEngine.CanGoForward;
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }
    }
}
