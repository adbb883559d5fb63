using System;
using System.IO;

namespace SystemSettings
{
    /// <summary>
    /// The settings that the WebBrowserTool classes read, in their plainest form: fixed values.
    /// </summary>
    public static class RegistrySetting
    {
        /// <summary>
        /// Where the logging settings are kept
        /// </summary>
        public static readonly string LoggingRegistryPath = @"Software\WebBrowserTool\Logging";

        /// <summary>
        /// The folder that holds the log file, one the user can write to
        /// </summary>
        public static readonly string LogDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WebBrowserTool", "Logs");

        /// <summary>
        /// The process's current directory
        /// </summary>
        public static string CurrentWorkingDirectory
        {
            get
            {
                // Read on every access, so it follows any later change of the current directory
                // rather than the value at start-up.
                return Environment.CurrentDirectory;
            }
        }
    }
}
