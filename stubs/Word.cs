// Stand-in for Microsoft.Office.Interop.Word, the COM wrapper of Microsoft Word, which no registry
// serves and which is not on these machines. It holds only what frmMain.cs calls: documents are
// converted by Debian's LibreOffice (Soffice.cs) and printed through CUPS (lp, lpstat).
using System;
using System.Drawing.Printing;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat { wdExportFormatPDF }

    public enum WdExportOptimizeFor { wdExportOptimizeForPrint }

    public enum WdExportRange { wdExportAllDocument }

    public enum WdExportItem { wdExportDocumentContent }

    public enum WdExportCreateBookmarks { wdExportCreateWordBookmarks }

    public enum WdAlertLevel { wdAlertsNone }

    public interface _Application
    {
        Documents Documents { get; }
        _Document ActiveDocument { get; }
        string ActivePrinter { get; set; }
        WdAlertLevel DisplayAlerts { get; set; }
        int BackgroundPrintingStatus { get; }
        void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument);
    }

    public class ApplicationClass : _Application
    {
        private readonly Documents documents;

        public ApplicationClass()
        {
            documents = new Documents(this);
            ActivePrinter = new PrinterSettings().PrinterName;
        }

        public Documents Documents
        {
            get { return documents; }
        }

        public _Document ActiveDocument { get; internal set; }

        public string ActivePrinter { get; set; }

        public WdAlertLevel DisplayAlerts { get; set; }

        /// <summary>
        /// The number of the active printer's unfinished jobs, as lpstat lists them.
        /// </summary>
        public int BackgroundPrintingStatus
        {
            get
            {
                int jobs = 0;
                foreach (string line in Soffice.Run("lpstat", "-o \"" + ActivePrinter + "\"").Split('\n'))
                {
                    if (line.StartsWith(ActivePrinter + "-"))
                        jobs++;
                }
                return jobs;
            }
        }

        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
            ActiveDocument = null;
        }
    }

    public class Documents
    {
        private readonly ApplicationClass application;

        internal Documents(ApplicationClass application)
        {
            this.application = application;
        }

        // Only the file name is used; the other arguments are Word's options, which the stand-in
        // leaves alone.
        public _Document Open(ref object fileName, ref object o2, ref object o3, ref object o4,
            ref object o5, ref object o6, ref object o7, ref object o8, ref object o9, ref object o10,
            ref object o11, ref object o12, ref object o13, ref object o14, ref object o15, ref object o16)
        {
            return OpenOld(ref fileName, ref o2, ref o3, ref o4, ref o5, ref o6, ref o7, ref o8, ref o9, ref o10);
        }

        public _Document OpenOld(ref object fileName, ref object o2, ref object o3, ref object o4,
            ref object o5, ref object o6, ref object o7, ref object o8, ref object o9, ref object o10)
        {
            string path = (string)fileName;
            if (!File.Exists(path))
                throw new FileNotFoundException("Soubor " + path + " nebyl nalezen.", path);

            application.ActiveDocument = new _Document(application, Path.GetFullPath(path));
            return application.ActiveDocument;
        }
    }

    public class _Document
    {
        private readonly ApplicationClass application;
        private readonly string fileName;

        internal _Document(ApplicationClass application, string fileName)
        {
            this.application = application;
            this.fileName = fileName;
        }

        // Every argument after the output name is an export option: LibreOffice's PDF export
        // writes the whole document with its default settings.
        public void ExportAsFixedFormat(string outputFileName, WdExportFormat exportFormat, bool openAfterExport,
            WdExportOptimizeFor optimizeFor, WdExportRange range, int from, int to, WdExportItem item,
            bool includeDocProps, bool keepIRM, WdExportCreateBookmarks createBookmarks, bool docStructureTags,
            bool bitmapMissingFonts, bool useISO19005_1, ref object missing)
        {
            Soffice.ConvertToPdf(fileName, "pdf", outputFileName);
        }

        /// <summary>
        /// Prints the whole document on the application's ActivePrinter: the PDF of it goes to CUPS.
        /// </summary>
        public void PrintOutOld(ref object background, ref object append, ref object o3,
            ref object printerName, ref object o5, ref object o6, ref object o7, ref object o8,
            ref object o9, ref object o10, ref object printToFile, ref object o12, ref object o13,
            ref object o14)
        {
            string pdfFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            try
            {
                Soffice.ConvertToPdf(fileName, "pdf", pdfFile);
                Soffice.Run("lp", string.Format("-d \"{0}\" -t \"{1}\" \"{2}\"",
                    application.ActivePrinter, Path.GetFileName(fileName), pdfFile));
            }
            finally
            {
                File.Delete(pdfFile);
            }
        }

        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
            if (application.ActiveDocument == this)
                application.ActiveDocument = null;
        }
    }
}
