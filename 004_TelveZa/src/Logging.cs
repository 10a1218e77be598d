using System;
using System.IO;
using System.Diagnostics;
using log4net;

namespace TelveZa
{
    /// <summary>
    /// Static logging helper that writes each accepted message both to the trace listeners and to
    /// log4net.
    /// </summary>
    static class Logging
    {
        private const string OutputMessagePrefix = "NewAddIn";
        private const string OutputMessageDelimiter = " >> ";

        /// <summary>
        ///    Logger instance for writing into log file.
        /// </summary>
        private static ILog _log;

        /// <summary>
        /// Provides access to logger.
        /// </summary>
        /// <remarks>
        /// If there is not available Custumer or Product information, then uses default file name.
        /// Providing this member, we can guarantee right sequence of the logger configuration.
        /// </remarks>
        public static ILog Log
        {
            // The logger is created lazily so that the "LogName" property is already set when
            // log4net first gets the logger. Once it is created, later changes to company or
            // product name have no effect.
            get
            {
                if (_log == null)
                {
                    if (!string.IsNullOrEmpty(InternTxt.mCompanyName) && !string.IsNullOrEmpty(InternTxt.mProductName))
                    {
                        // The log path is %APPDATA%\<company>\<product>\Log\<product>. If either
                        // name is empty, the fixed default below is used instead.
                        log4net.GlobalContext.Properties["LogName"] = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format(@"{0}\{1}\Log\{2}", InternTxt.mCompanyName, InternTxt.mProductName, InternTxt.mProductName));
                        _log = LogManager.GetLogger(InternTxt.mProductName);
                    }
                    else
                    {
                        log4net.GlobalContext.Properties["LogName"] = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Brabefen Software\PAM4Exchange\Log\PAM4Exchange");
                        _log = LogManager.GetLogger("TelveZa");
                    }
                }

                return _log;
            }
        }

        /// <summary>
        /// Types of logging messages
        /// </summary>
        /// <remarks>
        /// These message types correspond with Log4Net message types.
        /// </remarks>
        public enum MsgTypes
        {
            /// <summary>
            /// A custom level with an intentionally high value. 
            /// </summary>
            /// <remarks>
            /// Corresponds with Log4Net "Error" level.
            /// Use the OFF value to turn OFF logging. 
            /// There are no logging statements at OFF level. 
            /// </remarks>
            msgError = 7,

            /// <summary>
            /// A custom level with an intentionally little higher value than messages. 
            /// </summary>
            /// <remarks>         
            /// Corresponds with Log4Net "Warning" level.
            /// Will be excluded from logging only in the case, when only debug messages are required.
            /// </remarks>
            msgWarning = 5,

            /// <summary>
            /// A custom level with an intentionally low value. 
            /// </summary>
            /// <remarks>
            /// Corresponds with Log4Net "Info" level.
            /// Use the ALL value to turn ON logging. 
            /// </remarks>
            msgLog = 3,

            /// <summary>
            /// A custom level with an intentionally low value. 
            /// </summary>
            /// <remarks>
            /// Corresponds with Log4Net "Debug" level.
            /// Use the ALL value to turn ON logging. 
            /// </remarks>
            msgDebug = 1,
            
            /// <summary>
            /// A custom level with an intentionally low value. 
            /// </summary>
            /// <remarks>
            /// Corresponds with Log4Net "Info" level.
            /// Use the ALL value to turn ON logging.
            /// </remarks>
            msgInformation = 0
        }

        /// <summary>
        /// At debug level 0, msgDebug messages are dropped. At any other level, every message type
        /// is written.
        /// </summary>
        public static void DebugMessage(string msgText, MsgTypes msgType, string secondaryPrefix)
        {
            bool process = false;
            
            // Seek for debug mode.
            if (GlobalStuff.mDebugLevel == 0)
            {
                // We want to exclude debug messages in lower debug level 0.
                if (msgType != MsgTypes.msgDebug)
                {
                    process = true;
                }
            }
            else
            {
                // There is high enough debug level and we can export all messages.
                process = true;
            }

            // Manage export of the message.
            if (process)
            {
                if (string.IsNullOrEmpty(secondaryPrefix))
                {
                    
                    // If we don't have secondary message prefix, then log message without it (will be provided in the message at least).
                    System.Diagnostics.Trace.WriteLine(OutputMessagePrefix + "[" + msgType + "] " + msgText);
                    // Every message type is written to log4net at the level matching its type.
                    WriteLog(msgType, msgText);
                }
                else
                {
                    // Log messages with secondary prefix
                    System.Diagnostics.Trace.WriteLine(OutputMessagePrefix + "[" + msgType + "] " + secondaryPrefix + OutputMessageDelimiter + msgText);
                    WriteLog(msgType, "[" + secondaryPrefix + "]\t" + msgText);
                }                
            }
        }

        private static void WriteLog(MsgTypes msgType, string text)
        {
            switch (msgType)
            {
                case MsgTypes.msgError: Log.Error(text); break;
                case MsgTypes.msgWarning: Log.Warn(text); break;
                case MsgTypes.msgLog:
                case MsgTypes.msgInformation: Log.Info(text); break;
                default: Log.Debug(text); break;
            }
        }

        /// <summary>
        /// Only the outer exception's message and stack trace are included; InnerException is not.
        /// </summary>
        public static string FormatError(Exception e)
        {
            return "Message: " + e.Message + Environment.NewLine + "Error Stack: " + e.StackTrace;
        }
    }
}
