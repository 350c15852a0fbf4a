using System;
using System.Diagnostics;

namespace HelperClassesCore
{
    public static class ShellHelper
    {
        public static string Bash(this string cmd)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"");

            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();

            
            // Stdout is read fully before stderr, so a command that fills the stderr pipe can
            // block here.
            string result = process.StandardOutput.ReadToEnd();
            string error = process.StandardError.ReadToEnd();

            // Runs after both streams are drained; only stdout is returned and the exit code is
            // ignored.
            process.WaitForExit();

            return result;
        }
    }
}
