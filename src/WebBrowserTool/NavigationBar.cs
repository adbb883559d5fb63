/*
 * Builds a fixed-height black strip of six image buttons laid out left to right. It adds a banner
 * image and a hidden padlock icon, both anchored to the right edge, and re-raises each button's
 * Click as a public event of its own. The constructor creates the logger first, then initialize
 * places every control, carrying the running X position in m_nextControlXCoord from one button to
 * the next. The host changes button states only through the Enabled properties, which forward to
 * each NavigationButton's NavButtonEnabled, and shows the padlock through
 * SecureConnectionIconEnabled. Tooltip texts come from the assembly's string table, looked up with
 * the current culture.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Resources;
using System.Reflection;

namespace WebBrowserTool
{
    /// <summary>
    /// Delegate to raise events to signal navigation button clicks
    /// </summary>
    public delegate void NavButtonClicked(object sender, EventArgs e);

    /// <summary>
    /// A Panel whose height is fixed by m_height while its width follows the size given to the
    /// constructor; MinimumSize is set at the end of initialize from the widths of the placed
    /// controls.
    /// </summary>
    public class NavigationBar : Panel
    {
        #region Events
        //declare events for the different navigation buttons
        public event NavButtonClicked BackButtonClicked = null;
        /// <summary>
        /// Each event is raised only from the matching button's Click handler below, with the
        /// button as sender; with no subscriber the click is dropped.
        /// </summary>
        public event NavButtonClicked ForwardButtonClicked = null;
        public event NavButtonClicked ReloadButtonClicked = null;
        public event NavButtonClicked StopButtonClicked = null;
        public event NavButtonClicked PrintButtonClicked = null;
        public event NavButtonClicked HomeButtonClicked = null;

        #endregion

        #region Constants
        /// <summary>
        /// Height of the bar in pixels; initialize also uses it as the gap between the banner's
        /// right edge and the panel's right edge, which is where the padlock icon sits.
        /// </summary>
        const int m_height = 50;
        /// <summary>
        /// Gap added after each button's right edge when advancing m_nextControlXCoord.
        /// </summary>
        const int HOR_BUTTON_SPACING = 10;
        /// <summary>
        /// Used only in the MinimumSize sum at the end of initialize.
        /// </summary>
        const int HOR_CONTROL_BUFFER = 5;
        #endregion

        #region Controls

        //define the controls that we will use in this panel
        private PictureBox m_evritraBanner = null;
        private PictureBox m_secureIcon = null;
        /// <summary>
        /// Created once in initialize and carries the localized secure-connection text for
        /// m_secureIcon.
        /// </summary>
        private ToolTip m_secureIconToolTip = null;

        /// <summary>
        /// Created in initialize in this order, which is also their left-to-right position and
        /// their TabIndex 1 to 6.
        /// </summary>
        private NavigationButton m_backButton = null;
        private NavigationButton m_fwdButton = null;
        private NavigationButton m_reloadButton = null;
        private NavigationButton m_stopButton = null;
        private NavigationButton m_printButton = null;
        private NavigationButton m_homeButton = null;

        #endregion


        #region Private members
        /// <summary>
        /// Left edge for the next button; each button block reads it for its own X, then moves it
        /// past its own width plus HOR_BUTTON_SPACING.
        /// </summary>
        private int m_nextControlXCoord = 0;
        private ApplicationLogger.ApplicationLogger m_logger = null;
        #endregion

        #region Constructor            
        public NavigationBar(System.Drawing.Size sz)
        {
            // The logger is created before initialize because initialize's catch writes to it; a
            // failure here is not caught and ends construction with an exception.
            m_logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath,
                SystemSettings.RegistrySetting.LogDir);
            // Height is set before initialize so that the vertical centering there, which reads
            // this.Height, already sees the final value.
            this.Height = m_height;
            initialize(sz);
        }
        #endregion

        private void initialize(System.Drawing.Size sz)
        {
            try
            {
                this.BackColor = Color.Black;

                // One resource manager serves every tooltip lookup; if the string table cannot be
                // found, the first GetString throws, the catch below logs it, and the remaining
                // controls are never created.
                ResourceManager rm = new System.Resources.ResourceManager("WebBrowserTool.StringTables.StringTable", Assembly.GetExecutingAssembly());

                // Width comes from the caller's size, while the height is always m_height,
                // whatever height sz carries.
                this.Size = new Size(sz.Width, m_height);

                //Back button
                m_backButton = new NavigationButton(
                    ImageResources.BackDisabled, ImageResources.BackEnabled, ImageResources.BackSelected);
                //resize button to fit the image
                m_backButton.Size = new System.Drawing.Size(ImageResources.BackSelected.Width + 5,
                    ImageResources.BackSelected.Height + 5);
                // Each button is 5 pixels larger than its selected image in both directions and
                // vertically centered: a 30 by 30 image gives a 35 by 35 button at Y = (50 - 35) /
                // 2 = 7 with integer division, placed at X = 15, so the next button starts at 15 +
                // 35 + 10 = 60.
                this.Controls.Add(m_backButton);
                m_backButton.Location = new Point(15, (this.Height - m_backButton.Height) / 2);
                m_nextControlXCoord = m_backButton.Location.X + m_backButton.Width + HOR_BUTTON_SPACING;
                m_backButton.Click += new EventHandler(m_backButton_Click);
                // Back and forward start disabled until the host learns whether history allows
                // them; reload, print and home start enabled, and stop starts disabled.
                m_backButton.NavButtonEnabled = false;
                m_backButton.ToolTipText = rm.GetString("IDS_Back", System.Globalization.CultureInfo.CurrentCulture);
                m_backButton.TabIndex = 1;
            
                //Forward button
                m_fwdButton = new NavigationButton(
                    ImageResources.ForwardDisabled, ImageResources.ForwardEnabled, ImageResources.ForwardSelected);
                //resize button to fit the image
                m_fwdButton.Size = new System.Drawing.Size(ImageResources.ForwardSelected.Width + 5,
                    ImageResources.ForwardSelected.Height + 5);
                this.Controls.Add(m_fwdButton);
                // Same sizing and centering as the back button, starting at the X the previous
                // button left in m_nextControlXCoord.
                m_fwdButton.Location = new Point(m_nextControlXCoord, (this.Height - m_fwdButton.Height) / 2);
                m_nextControlXCoord = m_fwdButton.Location.X + m_fwdButton.Width + HOR_BUTTON_SPACING;
                m_fwdButton.Click += new EventHandler(m_fwdButton_Click);
                m_fwdButton.NavButtonEnabled = false;
                m_fwdButton.ToolTipText = rm.GetString("IDS_Forward", System.Globalization.CultureInfo.CurrentCulture);
                m_fwdButton.TabIndex = 2;
            

                //Reload_Button
                m_reloadButton = new NavigationButton(ImageResources.ReloadDisabled,
                    ImageResources.ReloadEnabled, ImageResources.ReloadSelected);
                //resize button to fit the image
                m_reloadButton.Size = new Size(ImageResources.ReloadSelected.Width + 5,
                    ImageResources.ReloadSelected.Height + 5);
                this.Controls.Add(m_reloadButton);
                m_reloadButton.Location = new Point(m_nextControlXCoord, (this.Height - m_reloadButton.Height) / 2);
                m_nextControlXCoord = m_reloadButton.Location.X + m_reloadButton.Width + HOR_BUTTON_SPACING;
                m_reloadButton.Click += new EventHandler(m_reloadButton_Click);
                m_reloadButton.NavButtonEnabled = true;
                m_reloadButton.ToolTipText = rm.GetString("IDS_Refresh", System.Globalization.CultureInfo.CurrentCulture);
                m_reloadButton.TabIndex = 3;
            

                //Stop_Button
                m_stopButton = new NavigationButton(
                    ImageResources.StopDisabled, ImageResources.StopEnabled, ImageResources.StopSelected);
                //resize button to fit the image
                m_stopButton.Size = new System.Drawing.Size(ImageResources.StopSelected.Width + 5,
                    ImageResources.StopSelected.Height + 5);
                this.Controls.Add(m_stopButton);
                m_stopButton.Location = new Point(m_nextControlXCoord, (this.Height - m_stopButton.Height) / 2);
                m_nextControlXCoord = m_stopButton.Location.X + m_stopButton.Width + HOR_BUTTON_SPACING;
                m_stopButton.Click += new EventHandler(m_stopButton_Click);
                // Stop starts disabled; WebBrowserPanel enables it when a navigation starts and
                // disables it again when the document completes.
                m_stopButton.NavButtonEnabled = false;
                m_stopButton.ToolTipText = rm.GetString("IDS_Stop", System.Globalization.CultureInfo.CurrentCulture);
                m_stopButton.TabIndex = 4;
            

                //Print_Button
                m_printButton = new NavigationButton(
                    ImageResources.PrintDisabled, ImageResources.PrintEnabled, ImageResources.PrintSelected);
                //resize button to fit the image
                m_printButton.Size = new Size(ImageResources.PrintSelected.Width + 5,
                    ImageResources.PrintSelected.Height + 5);
                this.Controls.Add(m_printButton);
                m_printButton.Location = new Point(m_nextControlXCoord, (this.Height - m_printButton.Height) / 2);
                m_nextControlXCoord = m_printButton.Location.X + m_printButton.Width + HOR_BUTTON_SPACING;
                m_printButton.Click += new EventHandler(m_printButton_Click);
                m_printButton.NavButtonEnabled = true;
                m_printButton.ToolTipText = rm.GetString("IDS_Print", System.Globalization.CultureInfo.CurrentCulture);
                m_printButton.TabIndex = 5;
            

                //Home_Button
                m_homeButton = new NavigationButton(
                    ImageResources.HomeDisabled, ImageResources.HomeEnabled, ImageResources.HomeSelected);
                //resize button to fit the image
                m_homeButton.Size = new Size(ImageResources.HomeSelected.Width + 5,
                    ImageResources.HomeSelected.Height + 5);
                this.Controls.Add(m_homeButton);
                m_homeButton.Location = new Point(m_nextControlXCoord, (this.Height - m_homeButton.Height) / 2);
                m_nextControlXCoord = m_homeButton.Location.X + m_homeButton.Width + HOR_BUTTON_SPACING;
                m_homeButton.Click += new EventHandler(m_homeButton_Click);
                m_homeButton.NavButtonEnabled = true;
                m_homeButton.ToolTipText = rm.GetString("IDS_Home", System.Globalization.CultureInfo.CurrentCulture);
                m_homeButton.TabIndex = 6;
            

                //Banner
                m_evritraBanner = new PictureBox();
                // The banner takes exactly the size of its image, so no stretching or cropping
                // happens.
                m_evritraBanner.Image = ImageResources.EvritraMast;
                m_evritraBanner.Width = ImageResources.EvritraMast.Width;
                m_evritraBanner.Height = ImageResources.EvritraMast.Height;
                this.Controls.Add(m_evritraBanner);
                // The banner is placed m_height pixels in from the right edge of the client area:
                // with an 800-wide panel and a 200-wide banner it starts at X = 800 - 200 - 50 =
                // 550, and right anchoring keeps that gap when the panel is resized.
                m_evritraBanner.Location = new Point(this.ClientRectangle.Width - m_evritraBanner.Width - m_height,
                    (this.ClientRectangle.Height - m_evritraBanner.Height) / 2);
                m_evritraBanner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

                //Security_icon
                m_secureIcon = new PictureBox();
                m_secureIcon.Image = ImageResources.InternetSecureLock;
                m_secureIcon.Size = m_secureIcon.Image.Size;
                this.Controls.Add(m_secureIcon);
                // The padlock sits 5 pixels after the banner, inside that m_height-wide gap;
                // continuing the example it starts at X = 550 + 200 + 5 = 755.
                m_secureIcon.Location = new Point(m_evritraBanner.Location.X + m_evritraBanner.Width + 5,
                    (this.Height - m_secureIcon.Height) / 2);
                m_secureIcon.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
                // Hidden until the host sets SecureConnectionIconEnabled to true.
                m_secureIcon.Visible = false;

                m_secureIconToolTip = new ToolTip();
                m_secureIconToolTip.SetToolTip(m_secureIcon, rm.GetString("IDS_SecureConnection", System.Globalization.CultureInfo.CurrentCulture));

                //set the minimum width of the panel to a width that will accomodate all the controls in this panel
                int sumwidth = HOR_CONTROL_BUFFER + m_backButton.Width + HOR_BUTTON_SPACING + m_fwdButton.Width +
                    m_fwdButton.Width + HOR_BUTTON_SPACING + m_reloadButton.Width + HOR_BUTTON_SPACING + m_stopButton.Width +
                    HOR_CONTROL_BUFFER + m_printButton.Width + HOR_CONTROL_BUFFER + m_evritraBanner.Width;
                // The height part of MinimumSize is the fixed bar height, so only the width floor
                // comes from the sum above.
                this.MinimumSize = new Size(sumwidth, this.Height);
                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                // Any exception while building the bar is logged and swallowed, so the bar still
                // exists; fields of controls not yet reached stay null, and the properties below
                // read them without checks.
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        /// <summary>
        /// Each handler forwards its button's click to the matching public event, passing the
        /// button, not the bar, as sender; the null check skips events that have no subscribers,
        /// since invoking a null delegate would throw.
        /// </summary>
        private void m_homeButton_Click(object sender, EventArgs e)
        {
            if (HomeButtonClicked != null)
            {
                HomeButtonClicked(sender, e);
            }
        }

        private void m_printButton_Click(object sender, EventArgs e)
        {
            if (PrintButtonClicked != null)
            {
                PrintButtonClicked(sender, e);
            }
        }

        private void m_stopButton_Click(object sender, EventArgs e)
        {
            if (StopButtonClicked != null)
            {
                StopButtonClicked(sender, e);
            }
        }

        private void m_reloadButton_Click(object sender, EventArgs e)
        {
            if (ReloadButtonClicked != null)
            {
                ReloadButtonClicked(sender, e);
            }
        }

        private void m_fwdButton_Click(object sender, EventArgs e)
        {
            if (ForwardButtonClicked != null)
            {
                ForwardButtonClicked(sender, e);
            }
        }

        private void m_backButton_Click(object sender, EventArgs e)
        {
            if (BackButtonClicked != null)
            {
                BackButtonClicked(sender, e);
            }
        }

        //properties so that the containing form or control can enable/disable the navigation buttons
        public bool BackButtonEnabled
        {
            get
            {
                return m_backButton.NavButtonEnabled;
            }
            set
            {
                // Setting this changes only the button's image and TabStop through
                // NavButtonEnabled; the button's base Enabled is not touched.
                m_backButton.NavButtonEnabled = value;
            }
        }

        public bool ForwardButtonEnabled
        {
            get
            {
                return m_fwdButton.NavButtonEnabled;
            }

            set
            {
                m_fwdButton.NavButtonEnabled = value;
            }
        }

        public bool StopButtonEnabled
        {
            get
            {
                return m_stopButton.NavButtonEnabled;
            }

            set
            {
                m_stopButton.NavButtonEnabled = value;
            }
        }

        public bool SecureConnectionIconEnabled
        {
            get
            {
                // Maps straight onto the padlock's visibility; the tooltip stays attached whether
                // or not the icon is shown.
                return m_secureIcon.Visible;
            }

            set
            {
                m_secureIcon.Visible = value;
            }
        }

        /// <summary>
        /// Calls the base handler first so MouseEnter subscribers still run, then asks for keyboard
        /// focus whenever the pointer enters the bar.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Focus();
        }
    }
}
