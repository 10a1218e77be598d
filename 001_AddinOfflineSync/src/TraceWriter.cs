/*
 * Sends each log message to two places: System.Diagnostics.Trace, with the class name and method,
 * and a log4net logger named AddinOfflineSync, with the method only. Plain messages are logged at
 * Debug level, and exceptions at Error level with their stack trace.
 */
using System;
using log4net;

namespace AddinOfflineSync
{
    public class TraceWriter
    {
        /// <summary>
        /// Created on the first use of Log and reused afterwards.
        /// </summary>
        private static ILog _log = null;

        public TraceWriter()
        {
        }

        public static ILog Log 
        {
            get
            {
                if (_log == null)
                {
                    _log = log4net.LogManager.GetLogger("AddinOfflineSync");
                }

                return _log;
            }
        }

        /// <summary>
        /// obj must be non-null, since its type name starts the Trace line.
        /// </summary>
        public static void Write(object obj, string methodName, string message)
        {
            System.Diagnostics.Trace.WriteLine(obj.GetType().Name + "." + methodName + " >> '" + message + "'");
            Log.Debug(
                "[" + methodName + "]" + 
                "\t" + message);
        }

        public static void Write(Type t, string methodName, string message)
        {
            System.Diagnostics.Trace.WriteLine(t.Name + "." + methodName + " >> '" + message + "'");
            Log.Debug(
                "[" + methodName + "]" +
                "\t" + message);
        }

        /// <summary>
        /// A string first argument passed with an Exception also binds to this overload, so the
        /// Trace line then starts with String, as in OfflineCache.Reload.
        /// </summary>
        public static void Write(object obj, string methodName, Exception e)
        {
            System.Diagnostics.Trace.WriteLine(obj.GetType().Name + "." + methodName + " >> '" + e.Message + "' \n" + e.StackTrace);
            Log.Error(
                "[" + methodName + "]" +
                "\t Error: " + e.Message + "' \n" + e.StackTrace);
        }

        public static void Write(string className, string methodName, string message)
        {
            System.Diagnostics.Trace.WriteLine(className + "." + methodName + " >> '" + message + "'");
            Log.Debug(
                "[" + methodName + "]" +
                "\t" + message);
        }
    }
}
