// Stand-in for the Bugly crash-reporting agent. There is no crash server: the agent keeps its settings
// and the reports it is given, and uploads nothing.
using System;
using System.Collections.Generic;

public enum LogSeverity
{
    Log,
    LogDebug,
    LogInfo,
    LogWarning,
    LogAssert,
    LogError,
    LogException,
}

public static class BuglyAgent
{
    static bool s_DebugMode;
    static LogSeverity s_AutoReportLevel = LogSeverity.LogError;
    static Func<Dictionary<string, string>> s_ExtrasHandler;

    public static void ConfigDebugMode(bool enable)
    {
        s_DebugMode = enable;
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level)
    {
        s_AutoReportLevel = level;
    }

    /// <summary>
    /// The handler supplies extra key/value data for each report.
    /// </summary>
    public static void SetLogCallbackExtrasHandler(Func<Dictionary<string, string>> handler)
    {
        s_ExtrasHandler = handler;
    }

    /// <summary>
    /// Would upload the exception; the stand-in has nowhere to send it.
    /// </summary>
    public static void ReportException(string name, string message, string stackTrace)
    {
    }
}
