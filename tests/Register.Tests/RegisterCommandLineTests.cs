/*
 * Runs Register.exe under mono in a child process, the way the installer calls it, and checks what
 * it prints and the exit code it returns. Run is the single path for every test: it starts the
 * process in the test assembly's folder and collects standard output followed by standard error.
 * The exit codes checked are 1 for wrong arguments, which also print usage, 3 for a repeated
 * operation, 2 for a failed job and 0 for success.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace Seagull.Register.Tests
{
    /// <summary>
    /// Runs Register.exe as the installer does, in its own process, and reads its output and exit code.
    /// </summary>
    public class RegisterCommandLineTests
    {
        static string Run(string arguments, out int exitCode)
        {
            var psi = new ProcessStartInfo("mono", "Register.exe " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Both streams are redirected, so they are read to the end before waiting; waiting
            // first could block once the child fills a pipe.
            using (var process = Process.Start(psi))
            {
                // Standard output comes first in the string, so the StartsWith checks below look
                // at the start of standard output.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                return output;
            }
        }

        /// <summary>
        /// An empty message makes StartsWith pass on any output; for "+" alone, only exit code 1
        /// and the usage line are checked.
        /// </summary>
        [Theory]
        [InlineData("+", "")]
        [InlineData("x PerformanceCounter", "")]
        [InlineData("+ Bogus", "Unrecognized operation: Bogus")]
        [InlineData("- Firewall onlyPath", "Insufficient parameters for Firewall")]
        [InlineData("t PerformanceCounter", "")]
        public void WrongArgumentsPrintUsageAndExitWithOne(string arguments, string message)
        {
            int exitCode;
            string output = Run(arguments, out exitCode);

            Assert.Equal(1, exitCode);
            Assert.StartsWith(message, output);
            Assert.Contains("Usage: Register + or - [SecurityUser] [MaestroUser] [Firewall \"path\" \"localized description\"]", output);
        }

        [Fact]
        public void RepeatedOperationsExitWithThree()
        {
            int exitCode;
            // The two names differ only in case, yet exit code 3 is expected, so the duplicate
            // check ignores case.
            string output = Run("+ PerformanceCounter performancecounter", out exitCode);

            Assert.Equal(3, exitCode);
            Assert.Contains("Duplicate parameters are not permitted.", output);
        }

        [Fact]
        public void PerformanceCounterCategoryIsRegisteredAndRemoved()
        {
            int exitCode;
            Assert.Contains("Done.", Run("+ PerformanceCounter", out exitCode));
            Assert.Equal(0, exitCode);
            Assert.Contains("Done.", Run("- PerformanceCounter", out exitCode));
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void AFailedJobExitsWithTwo()
        {
            int exitCode;
            string output = Run("+ PropertyFile /nonexistent/schema.propdesc", out exitCode);

            Assert.Equal(2, exitCode);
            Assert.Contains("FAIL PropertyFile: Could not find", output);
            Assert.Contains("Failed.", output);
        }

        [Fact]
        public void AnOperationAfterOneWithParametersIsRun()
        {
            int exitCode;
            // The path is taken as PropertyFile's parameter, and PerformanceCounter after it is
            // still read as an operation of its own; the PropertyFile failure sets exit code 2.
            string output = Run("- PropertyFile /nonexistent/schema.propdesc PerformanceCounter", out exitCode);

            Assert.Equal(2, exitCode);
            Assert.Contains("FAIL PropertyFile: Could not find", output);
            Assert.Contains("PerformanceCounter", output);
        }
    }
}
