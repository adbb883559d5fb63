/*
 * Checks NoInetForm against the assembly's StringTable resources: its title, banner, message and
 * button texts, and that clicking Close disposes it. Also checks that the connect button starts
 * the connection wizard with fixed arguments, seen through a rundll32.args file in the temp folder
 * that the test waits for.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using WebBrowserTool;
using Xunit;

namespace WebBrowserTool.Tests
{
    public class NoInetFormTests
    {
        private static readonly ResourceManager m_strings =
            new ResourceManager("WebBrowserTool.StringTables.StringTable", typeof(NoInetForm).Assembly);

        private static string text(string id)
        {
            // Strings are looked up with the current UI culture, so the expected texts match
            // whichever translation is active.
            return m_strings.GetString(id, CultureInfo.CurrentUICulture);
        }

        [Fact]
        public void NoInetForm_ShowsTheStringTableAndCloses()
        {
            NoInetForm form = new NoInetForm();
            form.Show();
            // The title is the application name and the no-connection message, joined by " - ".
            Assert.Equal(text("IDS_APP_NAME") + " - " + text("IDS_NO_INET_MSG"), form.Text);
            Assert.Equal(text("IDS_NO_INET_BANNER_MSG"),
                form.Controls.OfType<Panel>().Single().Controls.OfType<Label>().Single().Text);
            Assert.Equal(text("IDS_NO_INET_SUB_MSG"), form.Controls.OfType<Label>().Single().Text);
            Button[] buttons = form.Controls.OfType<Button>().ToArray();
            Assert.Contains(buttons, b => b.Text == text("IDS_CONNECT_BUTTON_MSG"));

            buttons.Single(b => b.Text == text("IDS_Close")).PerformClick();
            // Clicking Close must dispose the form, not merely hide it.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Diagnose_StartsTheConnectionWizard()
        {
            string started = Path.Combine(Path.GetTempPath(), "rundll32.args");
            // The file is deleted first, so one left by an earlier run cannot satisfy the wait.
            File.Delete(started);
            using (NoInetForm form = new NoInetForm())
            {
                form.Show();
                form.Controls.OfType<Button>().Single(b => b.Text == text("IDS_CONNECT_BUTTON_MSG")).PerformClick();
                // Polls every 50 ms for up to ten seconds. If the file never appears, ReadAllText
                // below throws and the test fails.
                for (DateTime until = DateTime.Now.AddSeconds(10); !File.Exists(started) && DateTime.Now < until; )
                    System.Threading.Thread.Sleep(50);
            }
            // The whole argument line is compared, wizard ID and switches included.
            Assert.Equal("xwizards,RunWizard {7071ECA0-663B-4bc1-A1FA-B97F3B917C55} /z -ShowFinishPage",
                File.ReadAllText(started).Trim());
        }
    }
}
