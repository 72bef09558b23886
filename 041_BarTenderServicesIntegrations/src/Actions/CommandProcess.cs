namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Runs the program of a shell or PowerShell command action.
    /// </summary>
    internal static class CommandProcess
    {
        /// <summary>
        /// Starts the program with the arguments, and writes the input (when there is one) to it. Unless
        /// asynchronous, waits until it ends, for at most the timeout (milliseconds, negative for no
        /// limit), and returns its exit code with what it wrote to its output and error streams; an
        /// asynchronous run returns 0 at once and captures nothing. A program still running at the
        /// timeout, or when the run is canceled, is ended.
        /// </summary>
        /// <exception cref="System.ComponentModel.Win32Exception">The program cannot be started.</exception>
        /// <exception cref="TimeoutException">The program did not end within the timeout.</exception>
        internal static int Run(string fileName, string arguments, string input, bool asynchronous, int timeout, CancellationToken token, out string output, out string errors)
        {
            output = string.Empty;
            errors = string.Empty;
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = input != null,
                RedirectStandardOutput = !asynchronous,
                RedirectStandardError = !asynchronous
            };

            using (Process process = Process.Start(startInfo))
            {
                if (input != null)
                {
                    process.StandardInput.Write(input);
                    process.StandardInput.Close();
                }

                if (asynchronous)
                {
                    return 0;
                }

                Task<string> outputText = process.StandardOutput.ReadToEndAsync();
                Task<string> errorText = process.StandardError.ReadToEndAsync();
                using (token.Register(() => Kill(process)))
                {
                    if (!process.WaitForExit(timeout < 0 ? Timeout.Infinite : timeout))
                    {
                        Kill(process);
                        throw new TimeoutException(string.Format("{0} did not end within {1} ms.", fileName, timeout));
                    }
                }

                token.ThrowIfCancellationRequested();
                process.WaitForExit();
                output = outputText.Result;
                errors = errorText.Result;
                return process.ExitCode;
            }
        }

        private static void Kill(Process process)
        {
            try
            {
                process.Kill();
            }
            catch (InvalidOperationException)
            {
                // It has ended already.
            }
        }
    }
}
