/*
 * Shows a fixed-size dialog saying the internet can't be reached, with a button that starts a
 * Windows wizard through rundll32 and a button that closes the form. The constructor creates the
 * shared logger first, then the string resource manager, then builds the controls with
 * InitializeComponent. Only after that does it replace the designer text, fonts and colours with
 * localized strings and add the click handlers. Both setup methods need the resource manager and
 * the created controls, so that order must be kept. Each step logs and swallows its own failures,
 * so the form still appears.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Automation;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Drawing;
using ApplicationLogger;
using SystemSettings;


namespace WebBrowserTool
{
    public class NoInetForm : Form
    {

        /// <summary>
        /// Static, so every NoInetForm shares it, and each new instance replaces it.
        /// </summary>
        private static ApplicationLogger.ApplicationLogger m_logger = null;
        
        //resource manager to manage reading string resources from the language assemblies
        private ResourceManager m_resourceManager = null;

        public NoInetForm()
        {
            //before anything let's get the logger up so we can trap errors
            try
            {
                m_logger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.LoggingRegistryPath, SystemSettings.RegistrySetting.LogDir);
            }
            catch (Exception exCore)
            {
                // If the logger cannot be built, the error goes to the Windows Application event
                // log under the exception's source name, creating that source first when it is
                // missing; any failure here, such as lacking rights to create a source, is
                // ignored.
                try
                {
                    if (!EventLog.SourceExists(exCore.Source)) EventLog.CreateEventSource(exCore.Source, "Application");
                    EventLog.WriteEntry(exCore.Source, exCore.Message);
                }
                catch (Exception)
                {
                    //without rights to the event log there is nowhere left to report to
                }
            }

            // One try block covers resource loading and layout, so an exception in
            // InitializeComponent skips both setup methods and leaves the form partly built.
            try
            {
                //bump up our resource mgr so we can use language resources
                m_resourceManager = new ResourceManager("WebBrowserTool.StringTables.StringTable", System.Reflection.Assembly.GetExecutingAssembly());

                InitializeComponent();

                setupWindowProperites();

                setupControlsProperties();
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);
            }
        }

        #region properties

        private void setupWindowProperites()
        {
            try
            {
                //set the background to pure white
                BackColor = System.Drawing.Color.White;
                //set the app icon
                Icon = ImageResources.lw;
                //hide from taskbar
                ShowInTaskbar = false;
                // The caption joins two localized strings with " - ", e.g. "AppName - MsgText";
                // GetString returns null for a missing key, and the concatenation treats that as
                // empty.
                Text = m_resourceManager.GetString("IDS_APP_NAME", CultureInfo.CurrentUICulture) + " - " + m_resourceManager.GetString("IDS_NO_INET_MSG", CultureInfo.CurrentUICulture);

                //turn off min and max
                MaximizeBox = false;
                MinimizeBox = false;
            }
            catch (Exception e)
            {
                m_logger.LogExceptionBadMsg(e.Source, e.TargetSite.ToString(), e.Message);
            }
            
        }

        private void setupControlsProperties()
        {
            try
            {
                // These values override the font, colour and text that InitializeComponent set for
                // the banner, so designer edits to them have no effect at run time.
                this.m_noInetConnBannerLabel.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular);
                this.m_noInetConnBannerLabel.ForeColor = System.Drawing.Color.FromArgb(218,44,53);
                this.m_noInetConnBannerLabel.Text = m_resourceManager.GetString("IDS_NO_INET_BANNER_MSG", CultureInfo.CurrentUICulture);

                this.m_noInetMsgLabel.Text = m_resourceManager.GetString("IDS_NO_INET_SUB_MSG", CultureInfo.CurrentUICulture);

                this.pictureBox1.Image = ImageResources.Warning32black;

                this.m_diagnoseInetConnButton.Text = m_resourceManager.GetString("IDS_CONNECT_BUTTON_MSG", CultureInfo.CurrentUICulture);
                // The handlers are attached here rather than in the designer code, so calling this
                // method twice would make each click run its handler twice.
                this.m_diagnoseInetConnButton.Click += new System.EventHandler(this.m_diagnoseInetConnButton_Click);

                this.m_closeButton.Text = m_resourceManager.GetString("IDS_Close", CultureInfo.CurrentUICulture);
                this.m_closeButton.Click += new System.EventHandler(this.m_closeButton_Click);

                //center this form
                StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                //set it so the user can't resize the window
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            }
            catch (Exception e)
            {
                m_logger.LogExceptionBadMsg(e.Source, e.TargetSite.ToString(), e.Message);
            }
        }

        #endregion

        #region methods

        private void m_closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Launches the connect to the internet wizard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_diagnoseInetConnButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start returns without waiting for the wizard to finish, so the form
                // stays open; a failure to launch is only logged.
                System.Diagnostics.Process.Start("rundll32.exe", "xwizards,RunWizard {7071ECA0-663B-4bc1-A1FA-B97F3B917C55} /z -ShowFinishPage");
            }
            catch (Exception ex)
            {
                m_logger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);
            }
        }

        #endregion

        #region auto-gen

        /// <summary>
        /// Created in InitializeComponent; setupControlsProperties uses them, so it must run after
        /// it.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label m_noInetConnBannerLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button m_diagnoseInetConnButton;
        private System.Windows.Forms.Button m_closeButton;
        private System.Windows.Forms.Label m_noInetMsgLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not during finalization; the
            // base call disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_noInetConnBannerLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_diagnoseInetConnButton = new System.Windows.Forms.Button();
            this.m_closeButton = new System.Windows.Forms.Button();
            this.m_noInetMsgLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.m_noInetConnBannerLabel);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(959, 78);
            this.panel1.TabIndex = 0;
            // 
            // m_noInetConnBannerLabel
            // 
            this.m_noInetConnBannerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_noInetConnBannerLabel.ForeColor = System.Drawing.Color.Red;
            this.m_noInetConnBannerLabel.Location = new System.Drawing.Point(91, 18);
            this.m_noInetConnBannerLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_noInetConnBannerLabel.Name = "m_noInetConnBannerLabel";
            this.m_noInetConnBannerLabel.Size = new System.Drawing.Size(824, 39);
            this.m_noInetConnBannerLabel.TabIndex = 1;
            this.m_noInetConnBannerLabel.Text = "A Connection to the Internet Could Not be Established";
            this.m_noInetConnBannerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(40, 18);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(43, 39);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // m_diagnoseInetConnButton
            // 
            this.m_diagnoseInetConnButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_diagnoseInetConnButton.AutoSize = true;
            this.m_diagnoseInetConnButton.Location = new System.Drawing.Point(609, 197);
            this.m_diagnoseInetConnButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_diagnoseInetConnButton.Name = "m_diagnoseInetConnButton";
            this.m_diagnoseInetConnButton.Size = new System.Drawing.Size(225, 28);
            this.m_diagnoseInetConnButton.TabIndex = 1;
            this.m_diagnoseInetConnButton.Text = "Diagnose Internet Connection";
            this.m_diagnoseInetConnButton.UseVisualStyleBackColor = true;
            // 
            // m_closeButton
            // 
            this.m_closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeButton.AutoSize = true;
            this.m_closeButton.Location = new System.Drawing.Point(843, 197);
            this.m_closeButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.Size = new System.Drawing.Size(100, 28);
            this.m_closeButton.TabIndex = 2;
            this.m_closeButton.Text = "Close";
            this.m_closeButton.UseVisualStyleBackColor = true;
            // 
            // m_noInetMsgLabel
            // 
            this.m_noInetMsgLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_noInetMsgLabel.Location = new System.Drawing.Point(92, 94);
            this.m_noInetMsgLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_noInetMsgLabel.Name = "m_noInetMsgLabel";
            this.m_noInetMsgLabel.Size = new System.Drawing.Size(851, 85);
            this.m_noInetMsgLabel.TabIndex = 3;
            this.m_noInetMsgLabel.Text = "To view this web page you need a connection to the internet. To Connect to the in" +
    "ternet click the button below.";
            this.m_noInetMsgLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NoInetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(959, 236);
            this.Controls.Add(this.m_noInetMsgLabel);
            this.Controls.Add(this.m_closeButton);
            this.Controls.Add(this.m_diagnoseInetConnButton);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "NoInetForm";
            this.Text = "NoInetForm";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
