using System;
using System.IO;

namespace ApplicationLogger
{
    /// <summary>
    /// Writes the errors that the application traps to a log file in the log folder, one line each.
    /// </summary>
    public class ApplicationLogger
    {
        #region Class Variables
        private const string LOG_FILE_NAME = "WebBrowserTool.log";
        /// <summary>
        /// Static, so every logger instance in the process shares one lock. Loggers created per
        /// call still append to the file one at a time.
        /// </summary>
        private static readonly object m_fileLock = new object();
        private string m_logDir = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Construct a logger that writes to the log folder
        /// </summary>
        /// <param name="settingsPath">where the caller keeps its logging settings</param>
        /// <param name="logDir">the folder that holds the log file</param>
        public ApplicationLogger(string settingsPath, string logDir)
        {
            // settingsPath is not kept. Only the folder decides where lines go.
            m_logDir = logDir;
        }
        #endregion

        #region MISC
        /// <summary>
        /// Append a line (time, source, target site, message) to the log file, creating the log folder.
        /// The callers pass a message that they want to be very sure can be dumped to the log: it never throws.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="targetSite"></param>
        /// <param name="message"></param>
        public void LogExceptionBadMsg(string source, string targetSite, string message)
        {
            try
            {
                lock (m_fileLock)
                {
                    // CreateDirectory does nothing if the folder already exists, so calling it on
                    // every write also recreates a deleted folder.
                    Directory.CreateDirectory(m_logDir);
                    // Fields are tab separated, for example
                    // "time<TAB>source<TAB>site<TAB>message". A message that contains newlines
                    // spans several lines.
                    File.AppendAllText(Path.Combine(m_logDir, LOG_FILE_NAME),
                        String.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}{4}", DateTime.Now, source, targetSite, message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                // nowhere left to report to
            }
        }
        #endregion
    }
}
