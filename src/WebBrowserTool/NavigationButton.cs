/*
 * A flat Button that shows one of three bitmaps, chosen from a tracked enabled flag and the mouse
 * state. NavButtonEnabled sets the flag and swaps between the disabled and enabled images. The
 * mouse overrides switch to the hover image on enter and on release, and back to the enabled image
 * on leave and on press, but only while the flag is set. Images come through the three-image
 * constructor or the image properties; the parameterless constructor leaves them and the logger
 * null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Resources;
using System.IO.Compression;

namespace WebBrowserTool
{
    /// <summary>
    /// Custom control from which the navigation buttons derive
    /// </summary>
    public class NavigationButton : Button
    {


        #region Private members
        /// <summary>
        /// Property indicating if the button is enabled
        /// </summary>
        private bool m_isEnabled;

        /// <summary>
        /// Image to display when the button is disabled
        /// </summary>
        Bitmap m_disabledImage = null;
        /// <summary>
        /// Image to display when the button is enabled
        /// </summary>
        Bitmap m_enabledImage = null;
        /// <summary>
        /// Image to display when the mouse hovers over the button
        /// </summary>
        Bitmap m_selectedImage = null;

        /// <summary>
        /// Tooltip to display for the button
        /// </summary>
        ToolTip m_toolTip = null;

        /// <summary>
        /// Stays null if its construction fails or if the parameterless constructor is used; the
        /// catch blocks of the mouse overrides write to it.
        /// </summary>
        ApplicationLogger.ApplicationLogger m_appLogger = null;
        #endregion

        #region Constructors
        public NavigationButton(Bitmap disabledImage, Bitmap enabledImage, Bitmap selectedImage)
        {
            try
            {
                // If the logger cannot be built, the error goes to the Windows Application event
                // log under the exception's source, which is registered first if needed;
                // registering a source usually needs administrative rights, so that step can
                // itself fail and is swallowed.
                m_appLogger = new ApplicationLogger.ApplicationLogger(SystemSettings.RegistrySetting.CurrentWorkingDirectory,
                    SystemSettings.RegistrySetting.LogDir);
            }
            catch (Exception ex)
            {
                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(ex.Source))
                        System.Diagnostics.EventLog.CreateEventSource(ex.Source, "Application");

                    System.Diagnostics.EventLog.WriteEntry(ex.Source, ex.Message);
                }
                catch (Exception)
                {
                    //without rights to the event log there is nowhere left to report to
                }
            }

            // Images are kept as given; disabledImage must not be null because its Size is read
            // two lines below.
            m_disabledImage = disabledImage;
            m_enabledImage = enabledImage;
            m_selectedImage = selectedImage;
            this.FlatStyle = FlatStyle.Flat;
            // The initial size matches the disabled image; NavigationBar replaces it with a size 5
            // pixels larger than the selected image.
            this.Size = m_disabledImage.Size;
            // The disabled image is shown first to match m_isEnabled, which starts false.
            this.Image = m_disabledImage;
        }

        public NavigationButton()
        {
        }
        #endregion


        public string ToolTipText
        {
            set
            {
                // One ToolTip is created on the first set and reused, so later sets replace this
                // button's text instead of adding more tooltips.
                if (m_toolTip == null)
                    m_toolTip = new ToolTip();

                m_toolTip.SetToolTip(this, value);
            }
        }

        #region Public properties
        public Bitmap DisabledImage
        {
            get
            {
                return m_disabledImage;
            }

            set
            {
                // The image setters only store the bitmap; the displayed Image changes at the next
                // NavButtonEnabled set or mouse event.
                m_disabledImage = value;
            }
        }

        public Bitmap EnabledImage
        {
            get
            {
                return m_enabledImage;
            }

            set
            {
                m_enabledImage = value;
            }
        }

        public Bitmap SelectedImage
        {
            get
            {
                return m_selectedImage;
            }

            set
            {
                m_selectedImage = value;
            }
        }

        public bool NavButtonEnabled
        {
            get
            {
                return m_isEnabled;
            }

            set
            {
                // Only the image and TabStop follow the flag; the base Enabled property is left as
                // it is, so Click still fires while the disabled image is shown.
                if (!value)
                {
                    this.Image = m_disabledImage;
                    this.TabStop = false;
                }
                else
                {
                    this.Image = m_enabledImage;
                    this.TabStop = true;
                }
                // Update paints the invalidated area now instead of waiting for the next normal
                // paint cycle.
                this.Update();
                // The mouse overrides read this flag to decide whether to swap images at all.
                m_isEnabled = value;
            }
        }
        #endregion

        protected override void OnMouseEnter(EventArgs e)
        {
            try
            {
                base.OnMouseEnter(e);
                // The hover image is shown only when the flag is set and the image exists; with
                // the flag false the disabled image stays.
                if (m_selectedImage != null && m_isEnabled)
                {
                    this.Image = m_selectedImage;
                    this.Update();
                }
            }
            catch (Exception ex)
            {
                // Exceptions in the mouse overrides are logged instead of being passed back to the
                // caller.
                m_appLogger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            try
            {
                base.OnMouseLeave(e);
                // Leaving restores the enabled image; a button whose flag is false keeps its
                // disabled image because the check fails.
                if (m_enabledImage != null && m_isEnabled)
                {
                    this.Image = m_enabledImage;
                    this.Update();
                }
            }
            catch (Exception ex)
            {
                m_appLogger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                base.OnMouseDown(e);
                // Pressing switches back to the enabled image and releasing returns to the hover
                // image, which gives press feedback while the pointer stays over the button.
                if (m_enabledImage != null && m_isEnabled)
                {
                    this.Image = m_enabledImage;
                    this.Update();
                }
            }
            catch (Exception ex)
            {
                m_appLogger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                base.OnMouseUp(e);
                if (m_selectedImage != null && m_isEnabled)
                {
                    this.Image = m_selectedImage;
                    this.Update();
                }
            }
            catch (Exception ex)
            {
                m_appLogger.LogExceptionBadMsg(ex.Source, ex.TargetSite.ToString(), ex.Message);          
            }
        }

        protected override bool ShowFocusCues
        {
            get
            {
                // Returning false stops the base Button from drawing a focus rectangle when it has
                // keyboard focus.
                return false;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }
    }
}
