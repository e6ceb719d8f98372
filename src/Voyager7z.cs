/*
 * Runs 7-Zip's test command on a package and keeps what it printed for logging. ValidatePackage
 * returns true only when 7-Zip exits with code zero, and ToString gives the header and output of
 * the last call, or empty before any call.
 */
using System.Diagnostics;
using System.Threading.Tasks;

namespace Renlenor.Packaging
{
    /// <summary>
    /// Checks a package with 7-Zip's test command; ToString() gives what 7-Zip said, for the log.
    /// </summary>
    public class Voyager7z
    {
        private string _output = string.Empty;

        public bool ValidatePackage(string sevenZipExe, string packageFile)
        {
            Process proc = new Process();
            proc.StartInfo.FileName = sevenZipExe;
            proc.StartInfo.Arguments = "t \"" + packageFile + "\"";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.Start();
            // Stderr is drained in the background while stdout is read to its end, so a child that
            // fills either pipe can't stall both processes.
            Task<string> standardError = proc.StandardError.ReadToEndAsync();
            _output = proc.StandardOutput.ReadToEnd() + standardError.Result;
            proc.WaitForExit();
            _output = "7-Zip test of " + packageFile + " (exit code " + proc.ExitCode + "):\n" + _output;
            return proc.ExitCode == 0;
        }

        public override string ToString()
        {
            return _output;
        }
    }
}
