using System;
using System.Drawing;
using System.Windows.Forms;
using WebBrowserTool;

namespace Example
{
    /// <summary>
    /// Shows a web page as a calling program does: the no-connection dialog first when there is no Internet
    /// connection, then the browser window on the URL given on the command line.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (!WebBrowserTool.WebBrowserTool.IsInternetAvailable())
            {
                new NoInetForm().ShowDialog();
            }
            Application.Run(WebBrowserTool.WebBrowserTool.CreateWebBrowserFormsWindow(new Size(800, 600), true, args.Length > 0 ? args[0] : null));
        }
    }
}
