namespace WebBrowserEngine
{
    /// <summary>
    /// The browser engine control that WebBrowserPanel hosts
    /// </summary>
    public class WebBrowserEngine : System.Windows.Forms.WebBrowser
    {
    }
}
