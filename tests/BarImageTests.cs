/*
 * Checks that bar images follow state. A NavigationButton built from three bitmaps shows the
 * enabled or the disabled one as NavButtonEnabled is set. The status bar's third item switches
 * between the lock image and the globe image, both taken from the assembly's ImageResources, as
 * EncryptionStatus is called.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace WebBrowserTool.Tests
{
    public class BarImageTests
    {
        [Fact]
        public void NavigationButton_ShowsTheImageOfItsState()
        {
            Bitmap disabled = new Bitmap(24, 24), enabled = new Bitmap(24, 24), selected = new Bitmap(24, 24);
            NavigationButton button = new NavigationButton(disabled, enabled, selected);

            button.NavButtonEnabled = true;
            Assert.Same(enabled, button.Image);
            button.NavButtonEnabled = false;
            Assert.Same(disabled, button.Image);
        }

        [Fact]
        public void EncryptionStatus_ShowsTheLockOrTheGlobe()
        {
            ResourceManager images = new ResourceManager("WebBrowserTool.ImageResources", typeof(NavigationStausBar).Assembly);
            // The two images are told apart by a single pixel. The NotEqual check makes sure that
            // pixel differs, so the later Equal checks cannot pass whichever image is shown.
            Color locked = ((Bitmap)images.GetObject("InternetSecureLock")).GetPixel(8, 8);
            Color globe = ((Icon)images.GetObject("InternetGlobe")).ToBitmap().GetPixel(8, 8);
            Assert.NotEqual(locked, globe);
            NavigationStausBar statusBar = new NavigationStausBar(new Size(800, 22));
            ToolStripItem securityLevel = statusBar.Items[2];

            statusBar.EncryptionStatus(true);
            Assert.Equal(locked, ((Bitmap)securityLevel.Image).GetPixel(8, 8));
            statusBar.EncryptionStatus(false);
            Assert.Equal(globe, ((Bitmap)securityLevel.Image).GetPixel(8, 8));
        }
    }
}
