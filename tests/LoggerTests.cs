using System;
using System.IO;
using SystemSettings;
using WebBrowserTool;
using Xunit;

namespace WebBrowserTool.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LoggedError_LeavesItsLineInTheLogFile()
        {
            string logFile = Path.Combine(RegistrySetting.LogDir, "WebBrowserTool.log");
            long logged = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");

            Assert.False(InetTools.IsWebResourceAvailable(new Uri(missing).AbsoluteUri));
            Assert.Contains("IsWebResourceAvailable", File.ReadAllText(logFile).Substring((int)logged));
        }
    }
}
