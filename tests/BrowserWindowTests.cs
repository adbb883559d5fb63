/*
 * Checks the control tree that CreateWebBrowserFormsWindow builds with no initial URL: one
 * WebBrowserPanel holding one NavigationBar with six NavigationButtons, one NavigationStausBar and
 * the panel's BrowserEngine.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WebBrowserTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebBrowserTool.Tests
{
    public class BrowserWindowTests
    {
        [Fact]
        public void CreateWebBrowserFormsWindow_HoldsThePanelWithItsBarsAndEngine()
        {
            // The using disposes the window, so no form stays open for the tests that follow,
            // which run one at a time as the assembly attribute above sets.
            using (Form window = WebBrowserTool.CreateWebBrowserFormsWindow(new Size(800, 600), true, null))
            {
                WebBrowserPanel panel = Assert.Single(window.Controls.OfType<WebBrowserPanel>());
                NavigationBar navigationBar = Assert.Single(panel.Controls.OfType<NavigationBar>());
                Assert.Equal(6, navigationBar.Controls.OfType<NavigationButton>().Count());
                Assert.Single(panel.Controls.OfType<NavigationStausBar>());
                Assert.Contains(panel.BrowserEngine, panel.Controls.Cast<Control>());
            }
        }
    }
}
