namespace WPFWinFormsHost
{
    /// <summary>
    /// Hosts a Windows Forms control, such as the browser panel, in a WPF window
    /// </summary>
    public class WPFWinFormsHost : System.Windows.Forms.Integration.WindowsFormsHost
    {
        /// <summary>
        /// Construct a host around the control
        /// </summary>
        /// <param name="child"></param>
        public WPFWinFormsHost(System.Windows.Forms.Control child)
        {
            // The host shows exactly one Windows Forms control, set once here.
            this.Child = child;
        }
    }
}
