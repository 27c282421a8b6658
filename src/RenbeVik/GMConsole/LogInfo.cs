/*
 * Holds one log entry: its message, its stack trace and its LogType, all set by the constructor.
 */
using UnityEngine;

namespace RenbeVik.GMConsole
{
    public class LogInfo
    {
        public string logString;
        public string logTrace;
        public LogType logType;

        public LogInfo(string logString, string logTrace, LogType logType)
        {
            this.logString = logString;
            this.logTrace = logTrace;
            this.logType = logType;
        }
    }
}
