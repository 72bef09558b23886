/*
 * Runs the Windows wevtutil tool from the system directory to query and export event logs, and
 * only for the Application and System logs. GetEventLogSize runs the gli command, reads its
 * redirected standard output and parses the fileSize line into a number.
 * StartExportEventLogProcess launches the epl export without waiting and hands the running process
 * to the caller, who then owns it and must wait on and dispose it. Both methods swallow every
 * exception and fall back to 0 or null.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SupportCollector
{
    class EventLogCollector
    {
        public EventLogCollector()
        {

        }

        #region public functions

        /// <summary>
        /// Returns 0 when the log is unsupported, the tool is missing, no fileSize line appears or
        /// anything throws.
        /// </summary>
        public static long GetEventLogSize(string eventLog)
        {
            long eventLogSize = 0;
            try
            {
                if (IsSupportedEventLog(eventLog))
                {
                    // %SystemRoot%\System32\wevtutil.exe
                    string strWindowsEventUtil = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"wevtutil.exe");

                    if (File.Exists(strWindowsEventUtil))
                    {
                        // get the log information
                        string strWinEventArgs = string.Format(@"gli {0}", eventLog);

                        using (Process winEventUtilProcess = new Process())
                        {
                            // pass in the redirection flag to redirect the event log's output
                            winEventUtilProcess.StartInfo.FileName = strWindowsEventUtil;
                            winEventUtilProcess.StartInfo.Arguments = strWinEventArgs;
                            winEventUtilProcess.StartInfo.RedirectStandardOutput = true;
                            winEventUtilProcess.StartInfo.UseShellExecute = false;
                            winEventUtilProcess.StartInfo.CreateNoWindow = true;
                            winEventUtilProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                            // start the process and wait for wevtutil to finish
                            winEventUtilProcess.Start();
                            string output = null;
                            // Disposing the reader when this block ends closes the redirected
                            // stream, so lines after the fileSize line are never read.
                            using (StreamReader processOutput = winEventUtilProcess.StandardOutput)
                            {
                                while ((output = processOutput.ReadLine()) != null)
                                {
                                    if (output.StartsWith("fileSize:"))
                                    {
                                        break;
                                    }
                                }
                            }
                            // The loop stops only on a match or at end of stream, so output is
                            // null here exactly when no fileSize line was found.
                            if (output != null)
                            {
                                // For the line "fileSize: 69632", the split gives "fileSize" and "
                                // 69632", and the trim leaves "69632", which parses to 69632.
                                string[] split = output.Split(new char[] { ':' });
                                if (split.Length > 1)
                                {
                                    string value = split[1].Trim();
                                    // A non-numeric value makes Parse throw, and the catch turns
                                    // that into 0. Returning here skips WaitForExit, but the using
                                    // block still disposes the process object.
                                    return Int64.Parse(value);
                                }
                            }
                            // Reached only when no size was parsed.
                            winEventUtilProcess.WaitForExit();
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return eventLogSize;
        }
        public static Process StartExportEventLogProcess(string eventLog, string outPutFile)
        {
            Process WinEventUtilProcess = null;
            try
            {
                if (IsSupportedEventLog(eventLog))
                {
                    // %SystemRoot%\System32\wevtutil.exe
                    string strWindowsEventUtil = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"wevtutil.exe");

                    if (File.Exists(strWindowsEventUtil))
                    {
                        // use the wevtutil to export the event log

                        string strWinEventArgs = string.Format("epl {0} \"{1}\"", eventLog, outPutFile);
                        // Output is not redirected here, so the caller needs no reader while the
                        // export runs.
                        WinEventUtilProcess = new Process();

                        WinEventUtilProcess.StartInfo.FileName = strWindowsEventUtil;
                        WinEventUtilProcess.StartInfo.Arguments = strWinEventArgs;
                        WinEventUtilProcess.StartInfo.CreateNoWindow = true;
                        WinEventUtilProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                        // start the process but don't wait for wevtutil to finish
                        WinEventUtilProcess.Start();

                        return WinEventUtilProcess;
                    }
                }
            }
            catch (Exception)
            {
                // A process object that was created but failed to start is disposed before null is
                // returned.
                if (WinEventUtilProcess != null)
                {
                    WinEventUtilProcess.Dispose();
                    WinEventUtilProcess = null;
                }
            }
            return null;
        }
        #endregion

        #region private functions
        static bool IsSupportedEventLog(string logName)
        {
            // The comparison is exact and case-sensitive, so "application" is rejected. A null
            // name throws, and both callers catch that.
            return (logName.Equals("Application") || logName.Equals("System"));
        }
        #endregion
    }
}
