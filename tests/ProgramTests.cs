/*
 * Runs Program.Main end to end with real soffice conversions on one .docx that SampleDocument
 * makes once for the class. Run swaps the console writers for string writers and returns what Main
 * printed to output and to error. The tests check those messages and the files written. They cover
 * Word and OpenOffice conversion, relative paths, a missing source, the virtual printer, and
 * signing, which PDFSign's licence check refuses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Doc2Pdf;
using Xunit;

// soffice runs must not overlap, and the window needs the one display: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A small .docx that soffice makes from a text file, for the tests of one class.
public sealed class SampleDocument : IDisposable
{
    /// <summary>
    /// A random folder under the temp path keeps the files of separate runs apart; Dispose deletes
    /// it with everything in it.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public SampleDocument()
    {
        Directory.CreateDirectory(Folder);
        string text = Path.Combine(Folder, "dokument.txt");
        File.WriteAllText(text, "Zkušební dokument pro převod do PDF.");
        // soffice names its output after the input, so converting dokument.txt gives the
        // dokument.docx that Docx returns. Its exit code is ignored, and the file's existence is
        // asserted instead.
        ProcessStartInfo startInfo = new ProcessStartInfo("soffice",
            "--headless --convert-to docx --outdir \"" + Folder + "\" \"" + text + "\"");
        startInfo.UseShellExecute = false;
        Process.Start(startInfo).WaitForExit();
        Assert.True(File.Exists(Docx));
    }

    public string Docx
    {
        get { return Path.Combine(Folder, "dokument.docx"); }
    }

    public void Dispose()
    {
        Directory.Delete(Folder, true);
    }
}

// The command line, through Program.Main with the arguments a user gives it.
public class ProgramTests : IClassFixture<SampleDocument>
{
    private readonly SampleDocument sample;

    public ProgramTests(SampleDocument sample)
    {
        this.sample = sample;
    }

    private static string[] Run(params string[] args)
    {
        // The finally block puts the earlier writers back even when Main throws, so later tests
        // print to the real console again.
        TextWriter output = Console.Out, error = Console.Error;
        StringWriter newOutput = new StringWriter(), newError = new StringWriter();
        Console.SetOut(newOutput);
        Console.SetError(newError);
        try
        {
            Program.Main(args);
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return new[] { newOutput.ToString(), newError.ToString() };
    }

    private static void AssertPdf(string file)
    {
        // Every PDF starts with the ASCII bytes %PDF, and these survive ReadAllText's decoding
        // unchanged.
        Assert.Equal("%PDF", File.ReadAllText(file).Substring(0, 4));
    }

    // W converts with Word, O (in either case) with OpenOffice.
    [Theory]
    [InlineData("W", "word.pdf")]
    [InlineData("o", "openoffice.pdf")]
    public void ConversionWritesThePdfAtTheTarget(string conversion, string target)
    {
        string pdf = Path.Combine(sample.Folder, target);
        // Main looks only at the first character of the first argument, so a single letter selects
        // the conversion.
        string[] printed = Run(conversion, sample.Docx, pdf);
        Assert.Contains("PDF soubor byl uložen.", printed[0]);
        AssertPdf(pdf);
    }

    // OpenOffice takes URLs: relative paths are taken from the working folder.
    [Fact]
    public void OpenOfficeConvertsRelativePaths()
    {
        string folder = Directory.GetCurrentDirectory();
        // The working folder is restored in finally; otherwise later tests would resolve relative
        // paths such as "PDF" from the sample folder.
        Directory.SetCurrentDirectory(sample.Folder);
        string[] printed;
        try
        {
            printed = Run("O", "dokument.docx", "relativni.pdf");
        }
        finally
        {
            Directory.SetCurrentDirectory(folder);
        }
        Assert.Contains("PDF soubor byl uložen.", printed[0]);
        AssertPdf(Path.Combine(sample.Folder, "relativni.pdf"));
    }

    [Fact]
    public void MissingSourceReportsTheErrorAndWritesNoPdf()
    {
        string pdf = Path.Combine(sample.Folder, "chybi.pdf");
        // A source that does not exist is expected to report an error on the error output and to
        // leave no file at the target.
        string[] printed = Run("W", Path.Combine(sample.Folder, "chybi.docx"), pdf);
        Assert.StartsWith("Během ukládání PDF došlo k chybě!", printed[1]);
        Assert.False(File.Exists(pdf));
    }

    [Fact]
    public void PrinterLeavesANewPdfInTheOutputFolder()
    {
        // The printer writes its PDFs to ~/PDF. The files listed before printing let the test pick
        // out the one that printing adds.
        string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        // A file named like the printer in the working folder is no target: it stays.
        File.WriteAllText("PDF", "soubor");
        string[] printed = Run("P", sample.Docx, "PDF");
        Assert.Contains("Dokument byl odeslán na virtuální tiskárnu.", printed[0]);
        Assert.Equal("soubor", File.ReadAllText("PDF"));
        File.Delete("PDF");
        // Single throws when printing added no file, or more than one, to the folder.
        string printedPdf = Directory.GetFiles(folder).Except(before).Single();
        AssertPdf(printedPdf);
        File.Delete(printedPdf);
    }

    [Fact]
    public void SigningIsRefusedByTheLicenceAndLeavesTheUnsignedPdf()
    {
        // The target, not a PDF named like the source, is signed.
        string pdf = Path.Combine(sample.Folder, "podepsat.pdf");
        // Conversion is expected to succeed and report on the output; then signing fails with
        // PDFSign's licence message on the error output, and the unsigned PDF stays at the target.
        string[] printed = Run("W", sample.Docx, pdf, "certifikat.pfx", "heslo");
        Assert.Contains("PDF soubor byl uložen.", printed[0]);
        Assert.StartsWith("Během podepisování PDF došlo k chybě!", printed[1]);
        Assert.Contains("licence key was not accepted", printed[1]);
        AssertPdf(pdf);
    }

    [Fact]
    public void SigningWithoutThePdfReportsItMissing()
    {
        string source = Path.Combine(sample.Folder, "nepodepsany.docx");
        // X selects neither W nor O, and the source does not exist. The expected error names the
        // source with its extension changed to .pdf, here nepodepsany.pdf in the sample folder,
        // not the cil.pdf target.
        string[] printed = Run("X", source, Path.Combine(sample.Folder, "cil.pdf"), "certifikat.pfx", "heslo");
        Assert.Contains(string.Format("Soubor {0} nebyl nalezen.", Path.ChangeExtension(source, "pdf")), printed[1]);
    }
}
