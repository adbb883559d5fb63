#undef NO_WINFORMS
#undef DEBUG_THREADS
using System;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Management;

using SystemSettings;
using WPFWinFormsHost;
using ApplicationLogger;


namespace WebBrowserTool
{
    #region NAVIGATION STATUS BAR
    /// <summary>
    /// The class is a status bar which displays 3 progress pane:
    ///  left pane (largest size): Information text regarding the current navigation.  
    ///  middle pane: Indicator to reflect if the page is loaded in a Secure Socket Layer (SSL)- 
    ///  right pane: the loading progress to reflect an aggregate effect of page download and all related files 
    ///              download including all the javascript, css and image files.  
    /// </summary>
    public class NavigationStausBar : StatusStrip
    {
        #region Class Variables
        private ToolStripStatusLabel m_statusTextLabel = null;
        private ToolStripStatusLabel m_securityLevelLabel = null;
        private ToolStripProgressBar m_navigationProgress = null;
        private ToolStripSeparator m_seperator1 = null;
        private ToolStripSeparator m_seperator2 = null;
        private bool m_navigating = false;
        private ApplicationLogger.ApplicationLogger m_appLogger = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Consturct a new NavigationStausBar instance
        /// </summary>
        /// <param name="sz"></param>
        public NavigationStausBar(Size sz)
        {
            #region get global settings
            try
            {
                // If the logger cannot be built, the error is written to the Application event
                // log, and m_appLogger stays null.
                this.m_appLogger = new ApplicationLogger.ApplicationLogger(RegistrySetting.CurrentWorkingDirectory, RegistrySetting.LogDir);
            }
            catch (Exception er)
            {
                // Write to the log file will fail if there is no event source existed so need to create resource first 
                try
                {
                    if (!(EventLog.SourceExists(er.Source)))
                        EventLog.CreateEventSource(er.Source, "Application");
                    EventLog.WriteEntry(er.Source, er.Message);
                }
                catch (Exception)
                {
                    //without rights to the event log there is nowhere left to report to
                }
            }

            #endregion
            try
            {
                // With AutoSize off, the strip keeps the size passed in instead of shrinking to
                // fit its items.
                this.AutoSize = false;
                this.Stretch = true;
                this.Size = sz;
                this.GripStyle = ToolStripGripStyle.Visible;

                /// Status Text Label
                m_statusTextLabel = new ToolStripStatusLabel();
                m_statusTextLabel.Alignment = ToolStripItemAlignment.Left;
                m_statusTextLabel.Anchor = AnchorStyles.Right;
                // Spring lets the text label take the width left over by the separators, the
                // lock/globe icon and the progress bar, so it grows with the strip.
                m_statusTextLabel.Spring = true;
                m_statusTextLabel.TextAlign = ContentAlignment.MiddleLeft;
                m_statusTextLabel.Text = "";
                /// Security level lable will be added base on SSL encryption status
                m_securityLevelLabel = new ToolStripStatusLabel();
                m_securityLevelLabel.Anchor = AnchorStyles.Right;
                m_securityLevelLabel.ImageAlign = ContentAlignment.MiddleCenter;
                m_securityLevelLabel.Image = ImageResources.InternetGlobe.ToBitmap();
                /// Navigation Progress Bar
                m_navigationProgress = new ToolStripProgressBar();
                m_navigationProgress.AutoSize = false;
                m_navigationProgress.Padding = new Padding(10, 0, 10, 0);
                m_navigationProgress.Alignment = ToolStripItemAlignment.Right;
                m_navigationProgress.Width = 100;
                m_navigationProgress.Minimum = 0;
                // The 0..100 range is only the starting point. Each progress report replaces
                // Maximum, and hiding the bar resets it to 100.
                m_navigationProgress.Maximum = 100;
                // For an 800-wide strip and a security label of width w, this gives 800 - (w + 100
                // + 30). Spring layout then sizes the label from the space actually left.
                m_statusTextLabel.Width = this.Width - (m_securityLevelLabel.Width + m_navigationProgress.Width + 30);
                m_seperator1 = new ToolStripSeparator();
                m_seperator1.Anchor = AnchorStyles.Right;
                m_seperator2 = new ToolStripSeparator();
                m_seperator2.Anchor = AnchorStyles.Right;

                /// The browser status bar is assembled from different components
                this.Items.Add(m_statusTextLabel);
                // Items appear left to right as text, separator, lock/globe, separator, progress
                // bar.
                this.Items.Add(new ToolStripSeparator());
                this.Items.Add(m_securityLevelLabel);
                this.Items.Add(new ToolStripSeparator());
                this.Items.Add(m_navigationProgress);

            }
            catch (Exception er)
            {
                m_appLogger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }
        }
        #endregion // constructor

        #region Accessors/Mutators
        /// <summary>
        /// Get/Set the StatusStrip statusText attribute to show the navigation steps diring web page navigating
        /// </summary>
        public string StatusText
        {
            get
            {
                return m_statusTextLabel.Text;
            }
            set
            {
                m_statusTextLabel.Text = value;
            }
        }
        #endregion // Accessors / Mutators



        #region MISC
        /// <summary>
        /// Update the navigation progress bar one segment at a time based on the caller.
        /// The caller specify the ceiling of the progress bar and the step of progress update
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="maxValue"></param>
        public void UpdateNavigationProgress(int progress, int maxValue)
        {
            try
            {
                // Maximum is set before Value so that progress is checked against the new ceiling;
                // lowering Maximum below the current Value pulls Value down with it. A progress
                // above maxValue makes the progress bar throw ArgumentOutOfRangeException, which
                // is logged and leaves the old value. For example, (-1, 10000) changes only the
                // ceiling, and (2500, 10000) shows a quarter.
                this.m_navigationProgress.Maximum = maxValue;
                // Does the caller send in a negtive number then skip the progress update
                if (progress >= 0)
                {
                    this.m_navigationProgress.Value = progress;
                }
            }
            catch (Exception er)
            {
                m_appLogger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }

        }
        /// <summary>
        /// Update the SSL encryption level notification pane
        /// </summary>
        /// <param name="isEncrypted"></param>
        public void EncryptionStatus(bool isEncrypted)
        {
            try
            {
                if (isEncrypted)
                {
                    this.m_securityLevelLabel.Image = ImageResources.InternetSecureLock;
                    // Invalidate makes the label repaint with the new image straight away.
                    this.m_securityLevelLabel.Invalidate();
                }
                else
                {
                    this.m_securityLevelLabel.Image = ImageResources.InternetGlobe.ToBitmap();
                    this.m_securityLevelLabel.Invalidate();
                }
            }
            catch (Exception er)
            {
                m_appLogger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }
        }
        /// <summary>
        /// Toggle the visibility property of the progress bar control, true for showing, false for hiding
        /// </summary>
        public bool ShowNavigationProgressBar
        {
            // The property is write-only; nothing reads the bar's visibility back through it.
            set
            {
                if (value == false)
                {
                    // before shutting off the navigation progress bar control, update the progress bar control to 100%
                    // and delay the action for 200 milliseconds for the user to see the full progress control
                    m_navigationProgress.Maximum = 100;
                    m_navigationProgress.Value = 100;
                    // The sleep blocks the calling thread, normally the UI thread, for 200 ms on
                    // every hide.
                    System.Threading.Thread.Sleep(200);

                    m_navigationProgress.Visible = value;
                    m_navigating = value;
                }
                else
                {
                    // Showing changes only visibility. Value and Maximum keep whatever they were
                    // until the next progress report.
                    if (m_navigationProgress.Visible == false)
                    {
                        m_navigationProgress.Visible = value;
                    }
                }
            }
        }
        #endregion // MISC
    }
    #endregion //class

    /// <summary>
    /// This class provide a static factory method to create instance of the class of 
    /// WebBrowserTool\WebBrowserEngine\WebBrowserPanel so that this project can be independent of
    /// WPF library or WinForms libary.  Therefore the calling project can either use WPFWinFormsHost or 
    /// System.Windows.Forms.
    /// The caller can use its own method of instantitate the code of 
    /// 
    /// WebBrowserEngine.WebBrowserEngine engine = new WebBrowserEngine.WebBrowserEngine();
    /// WebBrowserPanel pane = new WebBrowserPanel(sz, engine, showNavBar);
    /// </summary>
    /// 
    public static class WebBrowserTool
    {
        /// <summary>
        /// Create a instance of WPFWinFormsHost.WPFWinFormsHost to enbed it in WPF window.
        /// </summary>
        /// <param name="sz"></param>
        /// <param name="showNavBar"></param>
        /// <returns></returns>
        public static WPFWinFormsHost.WPFWinFormsHost CreateWebBrowserWpfWindow(System.Drawing.Size sz, bool showNavBar, string initialUrl)
        {
            // Returns null when the panel cannot be built or hosting it fails. Errors are logged,
            // not thrown.
            WebBrowserPanel browserPanel = null;
            WPFWinFormsHost.WPFWinFormsHost winFormHost = null;
            try
            {
                // Build a WebBrowserTool host
                browserPanel = WebBrowserTool.CreateWebBrowserPanel(sz, showNavBar, initialUrl);
                if (browserPanel != null)
                {
                    winFormHost = new WPFWinFormsHost.WPFWinFormsHost(browserPanel);
                    // The WPF host takes the same size as the panel it wraps.
                    winFormHost.Width = sz.Width;
                    winFormHost.Height = sz.Height;
                }
            }
            catch (Exception er)
            {
                ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath, SystemSettings.RegistrySetting.LogDir);
                logger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }

            return (winFormHost);
        }
        /// <summary>
        /// Create a instance of System.Windows.Forms.Form to host the webbowser tool controls window.
        /// </summary>
        /// <param name="sz"></param>
        /// <param name="showNavBar"></param>
        /// <returns></returns>
        public static Form CreateWebBrowserFormsWindow(System.Drawing.Size sz, bool showNavBar, string initialUrl)
        {
            // Returns null when the panel cannot be built or the form cannot be created. Errors
            // are logged, not thrown.
            WebBrowserPanel browserPanel = null;
            Form browserWindow = null;
            try
            {
                // Build a WebBrowserTool host
                browserPanel = WebBrowserTool.CreateWebBrowserPanel(sz, showNavBar, initialUrl);
                if (browserPanel != null)
                {
                    browserWindow = new Form();
                    browserWindow.Icon = ImageResources.lw;
                    // Form.Size includes the borders and title bar, so the client area is smaller
                    // than the panel of size sz. The four-sided anchor keeps the panel's distance
                    // to each edge as the form resizes.
                    browserWindow.Size = sz;
                    browserWindow.Controls.Add(browserPanel);
                    browserPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
            }
            catch (Exception er)
            {
                ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath, SystemSettings.RegistrySetting.LogDir);
                logger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }
            return (browserWindow);
        }
        /// <summary>
        ///  Create webbrowser pane. This is for cases the caller must use WinForms Hosting container 
        ///  to avoid interference of applycation function between winForms and WPF clases.
        /// </summary>
        /// <param name="sz"></param>
        /// <param name="showNavBar"></param>
        /// <param name="initialUrl"></param>
        /// <returns></returns>
        public static WebBrowserPanel CreateWebBrowserPanel(Size sz, bool showNavBar, string initialUrl)
        {
            // Returns null on failure after logging it. A null initialUrl leaves the engine
            // without a first navigation.
            WebBrowserPanel browserTool = null;
            WebBrowserEngine.WebBrowserEngine browserEngine = null;
            try
            {
                browserEngine = new WebBrowserEngine.WebBrowserEngine();
                if (browserEngine != null)
                {
                    if (initialUrl != null)
                        browserEngine.Navigate(initialUrl);
                    browserTool = new WebBrowserPanel(sz, browserEngine, showNavBar);
                    browserTool.ResumeLayout();
                }
            }
            catch (Exception er)
            {
                ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath, SystemSettings.RegistrySetting.LogDir);
                logger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }
            return (browserTool);
        }

        #region misc 
        /// <summary>
        /// Returns false both when the check reports no connection and when the check throws.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            bool available = false;

            try
            {
                available = InetTools.IsInternetAvailable();
            }
            catch (Exception er)
            {
                ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath, SystemSettings.RegistrySetting.LogDir);
                logger.LogExceptionBadMsg(er.Source, er.TargetSite.ToString(), er.Message);
            }
            return (available);
        }

        #endregion // misc

    }// class
}
