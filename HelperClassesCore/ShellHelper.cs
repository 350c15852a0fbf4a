using System;
using System.Diagnostics;

namespace HelperClassesCore
{
    public static class ShellHelper
    {
        public static string Bash(this string cmd)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"");

            using var process = new Process()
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

            
            // Stderr is read alongside stdout, so a command that fills the stderr pipe cannot
            // block here.
            var errorRead = process.StandardError.ReadToEndAsync();
            string result = process.StandardOutput.ReadToEnd();
            string error = errorRead.Result;

            // Runs after both streams are drained; stdout is returned, and a non-zero exit code
            // throws with the stderr text.
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new InvalidOperationException(error);

            return result;
        }
    }
}
