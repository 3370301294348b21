using System;
using System.IO;
using Nop.Core.Infrastructure;

namespace MelveVo.Plugin.Misc.CountdownTimer.Logger
{
    /// <summary>
    /// Writes the plugin's debug log into its folder
    /// </summary>
    public class FNSLogger
    {
        #region Fields

        private readonly bool _showDebugInfo;

        #endregion

        #region Ctor

        public FNSLogger(bool showDebugInfo)
        {
            _showDebugInfo = showDebugInfo;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends a timestamped line to the log file when debug information is on
        /// </summary>
        /// <param name="message">Message</param>
        public void LogMessage(string message)
        {
            if (_showDebugInfo)
                File.AppendAllText(GetLogFilePath(), $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
        }

        /// <summary>
        /// Gets the full path of the log file
        /// </summary>
        /// <returns>Path</returns>
        public string GetLogFilePath()
        {
            return EngineContext.Current.Resolve<INopFileProvider>().MapPath("~/Plugins/MelveVo.CountdownTimer/CountdownTimer.log");
        }

        /// <summary>
        /// Empties the log file
        /// </summary>
        public void ClearLogFile()
        {
            var logFilePath = GetLogFilePath();
            if (File.Exists(logFilePath))
                File.WriteAllText(logFilePath, "");
        }

        #endregion
    }
}
