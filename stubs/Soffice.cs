// Stand-in helper, not part of Word or OpenOffice: the Word and OpenOffice stand-ins hand their
// conversions to Debian's LibreOffice through this one call of `soffice --headless --convert-to`,
// and the Word stand-in runs CUPS's lp and lpstat through Run.
using System;
using System.Diagnostics;
using System.IO;

internal static class Soffice
{
    /// <summary>
    /// Converts document with soffice to convertTo ("pdf" or "pdf:FilterName") in a temporary
    /// folder and moves the result to pdfFile; no PDF from soffice throws with what soffice printed.
    /// </summary>
    internal static void ConvertToPdf(string document, string convertTo, string pdfFile)
    {
        string outDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(outDir);
        try
        {
            string output = Run("soffice", string.Format("--headless --convert-to \"{0}\" --outdir \"{1}\" \"{2}\"",
                convertTo, outDir, document));
            string result = Path.Combine(outDir, Path.GetFileNameWithoutExtension(document) + ".pdf");
            if (!File.Exists(result))
            {
                throw new IOException("soffice: " + output.Trim());
            }
            File.Delete(pdfFile);
            File.Move(result, pdfFile);
        }
        finally
        {
            Directory.Delete(outDir, true);
        }
    }

    /// <summary>
    /// Runs program and returns what it printed (standard output, then standard error); an exit
    /// code other than 0 throws with that text.
    /// </summary>
    internal static string Run(string program, string arguments)
    {
        ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
        startInfo.UseShellExecute = false;
        startInfo.RedirectStandardOutput = true;
        startInfo.RedirectStandardError = true;
        using (Process process = Process.Start(startInfo))
        {
            // Standard error is read on another thread, so neither pipe can fill up and block.
            System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd() + error.Result;
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException(program + ": " + output.Trim());
            }
            return output;
        }
    }
}
