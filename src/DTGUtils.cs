using System;
using System.Diagnostics;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Writes the debug and trace messages of the library to System.Diagnostics.Trace
    /// </summary>
    internal sealed class DTGDebuggerHelper
    {
        private static readonly DTGDebuggerHelper objInstance = new DTGDebuggerHelper();

        private DTGDebuggerHelper()
        {
        }

        internal static DTGDebuggerHelper GetInstance
        {
            get { return objInstance; }
        }

        internal void DTGDebugMessage(string sComponent, Severity enmSeverity, string sMessage)
        {
            Trace.WriteLine(sComponent + " [" + enmSeverity.ToString() + "] " + sMessage);
        }

        internal void DTGTraceMessage(string sComponent, Severity enmSeverity, string sMessage)
        {
            Trace.WriteLine(sComponent + " [" + enmSeverity.ToString() + "] " + sMessage, "Trace");
        }
    }

    /// <summary>
    /// Log of the user's actions (load from device, save to device)
    /// </summary>
    internal static class DTGUserActionLogUtils
    {
        internal static void Log(IExposed objExposed, string sAction, string sState)
        {
            Trace.WriteLine(sAction + ": " + sState, "UserAction");
        }
    }

    internal static class DTGUserActionConstants
    {
        internal const string DTM_Tooltip_FromDevice = "DTM_Tooltip_FromDevice";
    }

    /// <summary>
    /// The settings file of DTM500, shipped beside the library
    /// </summary>
    internal static class DTM500Config
    {
        internal static readonly string CONFIG_FILE_PATH = System.IO.Path.Combine(AppContext.BaseDirectory, "DTM500Config.xml");
    }
}
