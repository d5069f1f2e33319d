using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Class provides simple logging.
    /// </summary>
    internal class Logger : IDisposable
    {
        /// <summary>
        /// Ordered by verbosity: a message is written only when the configured level is at or above
        /// its own. For example, WARN (3) keeps FATAL, ERROR and WARN but drops INFO and DEBUG,
        /// while NONE (0) drops everything.
        /// </summary>
        private enum MessageLevel
        {
            NONE  = 0,
            FATAL = 1,
            ERROR = 2,
            WARN  = 3,
            INFO  = 4,
            DEBUG = 5
        }

        /// <summary>
        /// All state is static, so Dispose on the single instance stops logging for the whole
        /// process, and later calls return silently.
        /// </summary>
        private static Logger             _instance;
        private static TextWriter         _file;
        private static MessageLevel       _level;

        /// <summary>
        /// Return logger instance. (singleton class)
        /// </summary>
        public static Logger Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Logger();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Constructor. Creates or opens log file.
        /// </summary>
        private Logger()
        {
            FileInfo logFile = new FileInfo(NSPlugin.Properties.Settings.Default.LogFile);
            try
            {
                // An existing log is appended to, never overwritten.
                if (!logFile.Exists)
                {
                    _file = logFile.CreateText();
                }
                else
                {
                    _file = logFile.AppendText();
                }
            }
            catch (Exception)
            {
                // If the file cannot be opened, logging is silently disabled rather than throwing
                // from Instance.
                _file = null;
            }

            // Parsing is case-sensitive. A missing or unrecognized value falls back to DEBUG, the
            // most verbose level. The default setting NONE parses to 0 and logs nothing.
            if (!Enum.TryParse<MessageLevel>(NSPlugin.Properties.Settings.Default.LogLevel, out _level))
            {
                _level = MessageLevel.DEBUG;
            }
        }

        /// <summary>
        /// Writes warning message into the log file
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="ex">Exception</param>
        public void Warn(string msg, Exception ex = null)
        {
            if (_level < MessageLevel.WARN) return;
            Write(string.Format("{0} [W] - {1}", DateTime.Now, msg));

            // The exception goes on its own line via ToString, which includes the stack trace.
            if(ex != null)
                Write(string.Format("{0}", ex));
        }

        /// <summary>
        /// Writes formatted warning message into the log file
        /// </summary>
        /// <param name="msg">Format string</param>
        /// <param name="pars">Format arguments</param>
        public void WarnFormat(string msg, params object[] pars)
        {
            if (_level < MessageLevel.WARN) return;
            // The format string is expanded only after the level check, so filtered messages are
            // never formatted. Braces meant literally must be doubled, or string.Format throws to
            // the caller.
            var strMsg = string.Format(msg, pars);
            Write(string.Format("{0} [W] - {1}", DateTime.Now, strMsg));
        }

        /// <summary>
        /// Writes error message into the log file
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="ex">Exception</param>
        public void Error(string msg, Exception ex = null)
        {
            if (_level < MessageLevel.ERROR) return;
            Write(string.Format("{0} [E] - {1}", DateTime.Now, msg));
            if (ex != null)
                Write(string.Format("{0}", ex));
        }

        /// <summary>
        /// Writes formatted error message into the log file
        /// </summary>
        /// <param name="msg">Format string</param>
        /// <param name="pars">Format arguments</param>
        public void ErrorFormat(string msg, params object[] pars)
        {
            if (_level < MessageLevel.ERROR) return;
            var strMsg = string.Format(msg, pars);
            Write(string.Format("{0} [E] - {1}", DateTime.Now, strMsg));
        }


        /// <summary>
        /// Writes debug message into the log file
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="ex">Exception</param>
        public void Debug(string msg, Exception ex = null)
        {
            if (_level < MessageLevel.DEBUG) return;
            Write(string.Format("{0} [D] - {1}", DateTime.Now, msg));
            if (ex != null)
                Write(string.Format("{0}", ex));
        }

        /// <summary>
        /// Writes formatted debug message into the log file
        /// </summary>
        /// <param name="msg">Format string</param>
        /// <param name="pars">Format arguments</param>
        public void DebugFormat(string msg, params object[] pars)
        {
            if (_level < MessageLevel.DEBUG) return;
            var strMsg = string.Format(msg, pars);
            Write(string.Format("{0} [D] - {1}", DateTime.Now, strMsg));
        }

        /// <summary>
        /// Writes fatal message into the log file
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="ex">Exception</param>
        public void Fatal(string msg, Exception ex = null)
        {
            if (_level < MessageLevel.FATAL) return;
            Write(string.Format("{0} [F] - {1}", DateTime.Now, msg));
            if (ex != null)
                Write(string.Format("{0}", ex));
        }

        /// <summary>
        /// Writes formatted fatal message into the log file
        /// </summary>
        /// <param name="msg">Format string</param>
        /// <param name="pars">Format arguments</param>
        public void FatalFormat(string msg, params object[] pars)
        {
            if (_level < MessageLevel.FATAL) return;
            var strMsg = string.Format(msg, pars);
            Write(string.Format("{0} [F] - {1}", DateTime.Now, strMsg));
        }

        /// <summary>
        /// Writes info message into the log file
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="ex">Exception</param>
        public void Info(string msg, Exception ex = null)
        {
            if (_level < MessageLevel.INFO) return;
            Write(string.Format("{0} [I] - {1}", DateTime.Now, msg));
            if (ex != null)
                Write(string.Format("{0}", ex));
        }

        /// <summary>
        /// Writes formatted info message into the log file
        /// </summary>
        /// <param name="msg">Format string</param>
        /// <param name="pars">Format arguments</param>
        public void InfoFormat(string msg, params object[] pars)
        {
            if (_level < MessageLevel.INFO) return;
            var strMsg = string.Format(msg, pars);
            Write(string.Format("{0} [I] - {1}", DateTime.Now, strMsg));
        }

        /// <summary>
        /// Write the message into the log file
        /// </summary>
        /// <param name="msg">Message</param>
        private void Write(string msg)
        {
            if (_file == null) return;

            // Write failures are swallowed so logging never throws into the caller.
            try
            {
                _file.WriteLine(msg);
                // Flushing each line keeps the file complete even if the process ends without
                // Dispose.
                _file.Flush();
            }
            catch (Exception)
            {
            }
            
        }

        public void Dispose()
        {
            if (_file != null)
                _file.Close();
            // Cleared after closing so Write treats the logger as disabled.
            _file = null;
        }
    }
}
