using System;
using System.IO;

namespace TelnoNia
{
    /// <summary>
    /// Which part of the log a caller's entry belongs to.
    /// </summary>
    public enum logIt
    {
        logCritical
    }

    /// <summary>
    /// The program's logger. Entries go to applog.log in the program's base directory through a
    /// CustomTrace listener, opened on the first entry of a run.
    /// </summary>
    public static class LogComponent
    {
        static CustomTrace Trace_;
        static readonly object Lock_ = new object();

        public static string LogPath_
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "applog.log"); }
        }

        static void write(LogLevel level, string text)
        {
            lock (Lock_)
            {
                try
                {
                    if (Trace_ == null)
                        Trace_ = new CustomTrace(LogPath_);
                    Trace_.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + text);
                    Trace_.Flush();
                }
                catch (Exception)
                {
                    // The log cannot be written: nothing else to tell.
                }
            }
        }//write

        public static void logCritical(Exception ex, string methodName)
        {
            write(LogLevel.critical, methodName + ": " + ex.GetType().Name + ": " + ex.Message);
        }//logCritical

        public static void logStack(Exception ex)
        {
            logStack(ex, "");
        }//logStack

        public static void logStack(Exception ex, string note)
        {
            write(LogLevel.trace, (note.Length > 0 ? note + Environment.NewLine : "") + ex.StackTrace);
        }//logStack

        public static void logStack(Exception ex, logIt kind)
        {
            write(LogLevel.critical, ex.StackTrace);
        }//logStack

        /// <summary>
        /// Closes the log so the file can be looked at. There is no server to send it to: the result
        /// tells whether the run logged errors, which the caller keeps as disregarded.
        /// </summary>
        public static bool checkAndSend(string path)
        {
            lock (Lock_)
            {
                if (Trace_ != null)
                {
                    Trace_.CloseTrace();
                    Trace_ = null;
                }
            }
            return File.Exists(path) && new FileInfo(path).Length > 0;
        }//checkAndSend

        public static void deleteLog(string path)
        {
            lock (Lock_)
            {
                if (Trace_ != null && path == LogPath_)
                {
                    Trace_.CloseTrace();
                    Trace_ = null;
                }
                File.Delete(path);
            }
        }//deleteLog
    }
}
