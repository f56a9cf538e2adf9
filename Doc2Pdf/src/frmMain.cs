/*
 * Converts a Word document to PDF by one of three routes: a Word export, printing through a chosen
 * printer, or an OpenOffice export over UNO. It can then sign the PDF with a certificate file and
 * password. On the form, the file pickers fill the path boxes, the radio buttons switch the
 * matching inputs on through EnableConversionGroup, ValidateForm checks the required fields, and
 * btnUlozit_Click runs the conversion and then the signing. ConvertDocument runs the same steps
 * without the form: it picks the route by a one-letter code and writes its messages to the
 * console. Each route starts its own Word or OpenOffice instance and shows a wait cursor; its
 * finally block closes the document, shuts the application down and forces a garbage collection.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.frame;
using uno.util;

namespace Doc2Pdf
{
    public partial class frmMain : Form
    {
        public frmMain()
        {
            // InitializeComponent has to run first, because it creates boxTiskarna, which the loop
            // below fills.
            InitializeComponent();

            // vybere automaticky tiskárnu, jejíž název obsahuje slovo PDF
            string osvetlenyPrinter = null;
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            { 
                // The loop keeps overwriting the match, so when several printer names contain PDF
                // the last one listed is selected. With no match nothing is selected, and
                // boxTiskarna.Text stays empty.
                if (printer.ToUpper().Contains("PDF")) {
                    osvetlenyPrinter = printer;
                }                
                boxTiskarna.Items.Add(printer);
            }
            if (osvetlenyPrinter != null) {
                boxTiskarna.SelectedItem = osvetlenyPrinter;
            }
        }

        /// <summary>
        /// Fills the source path and proposes the PDF path by swapping the extension, e.g.
        /// C:\docs\report.docx gives C:\docs\report.pdf. Any PDF path typed earlier is replaced.
        /// </summary>
        private void btnWordFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.FileName = edtWordFile.Text;
                openDialog.Filter = "Soubory word (*.doc; *.docx)|*.doc; *.docx|Všechny soubory (*.*)|*.*";
                openDialog.FilterIndex = 0;
                // RestoreDirectory puts the process's current folder back after the dialog closes,
                // so later relative paths still resolve against the original folder.
                openDialog.RestoreDirectory = true;
            
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    edtWordFile.Text = openDialog.FileName;
                    edtPdfFile.Text = Path.ChangeExtension(edtWordFile.Text, "pdf");
                }
            }
        }

        /// <summary>
        /// Starts the save dialog at the current PDF path. Cancelling leaves the text box
        /// unchanged.
        /// </summary>
        private void btnPdfFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = "Soubory PDF (*.pdf)|*.pdf";
                saveDialog.FilterIndex = 0;
                saveDialog.RestoreDirectory = true;
                saveDialog.FileName = edtPdfFile.Text;

                if (saveDialog.ShowDialog() == DialogResult.OK)
                    edtPdfFile.Text = saveDialog.FileName;
            }
        }

        // http://wiki.services.openoffice.org/wiki/Convert_from_to_using_OpenOffice_and_C%23
        private static void PDFConversionOO(string odtFile, string pdfFile)
        {

            // Both are declared outside the try so the finally block can release whatever was
            // created before a failure. Null means that step never completed.
            XComponent oDoc = null;
            XComponentLoader desktop = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // https://onlinehelp.openoffice.org/en/OpenOffice_CLI/OpenOffice_CLI_with_Add_In_API/redist/uno/util/Bootstrap.html#bootstrap
                //    OpenOffice 1.1
                //
                // https://onlinehelp.openoffice.org/en/OpenOffice_CLI/OpenOffice_CLI_with_Add_In_API/redist/uno/util/Bootstrap.html#bootstrap_complex1
                //    OpenOffice 2.0
                //
                // http://www.dbforums.com/f85/openoffice-cli-converting-word-document-pdf-275325/
                //    UNO .NET Project - OpenOffice CLI 1.x uses the original com.sun.star namespace, 
                //    while OpenOffice CLI 2.x uses com.sun.star as well as new namespaces "uno" and 
                //    "unoidl.com.sun.star" (where all OpenOffice.org interfaces start their namespace 
                //    with "unoidl.com.sun.star") which are required for UNO functionality.
                // A URL has no working folder, so relative paths are made full first.
                string inputUrl = "file:///" + Path.GetFullPath(odtFile).Replace('\\', '/');
                string outputUrl = "file:///" + Path.GetFullPath(pdfFile).Replace('\\', '/');

                // Bootstrap gives a component context connected to an office process. The service
                // manager from it creates the Desktop, which is cast to XComponentLoader so it can
                // open documents.
                unoidl.com.sun.star.uno.XComponentContext context = Bootstrap.bootstrap();
                XMultiServiceFactory serviceManager = (XMultiServiceFactory)context.getServiceManager();
                desktop = (XComponentLoader)serviceManager.createInstance("com.sun.star.frame.Desktop");

                // https://onlinehelp.openoffice.org/en/OpenOffice_CLI/OpenOffice_CLI_with_Add_In_API/redist/unoidl/com/sun/star/beans/PropertyValue.html
                PropertyValue[] loadProps = new PropertyValue[1];
                loadProps[0] = new PropertyValue();
                loadProps[0].Name = "Hidden";
                // Hidden set to true loads the document without showing an office window.
                loadProps[0].Value.setValue(typeof(bool), true);

                // The "_blank" target opens the document in a new frame. The 0 passes no frame
                // search flags.
                oDoc = desktop.loadComponentFromURL(inputUrl, "_blank", 0, loadProps);

                // https://onlinehelp.openoffice.org/en/OpenOffice_CLI/OpenOffice_CLI_with_Add_In_API/redist/unoidl/com/sun/star/beans/PropertyValue.html
                PropertyValue[] storeProps = new PropertyValue[1];
                storeProps[0] = new PropertyValue();
                storeProps[0].Name = "FilterName";
                // The writer_pdf_Export filter makes storeToURL write a PDF copy to outputUrl. The
                // loaded document itself is not saved over.
                storeProps[0].Value = new uno.Any("writer_pdf_Export");

                ((XStorable)oDoc).storeToURL(outputUrl, storeProps);
            }
            finally
            {
                if (oDoc != null) 
                {
                    // The document is disposed before the desktop is terminated, so the office
                    // closes it before shutting down.
                    oDoc.dispose(); 
                    oDoc = null;
                }

                if (desktop != null)
                {
                    // kvůli metodě terminate() je nutný explicitní přetyp
                    XDesktop xDesktop = (XDesktop)desktop;
                    // Terminates the office desktop even when loading or storing threw, so a
                    // failed conversion does not leave the process running.
                    xDesktop.terminate();
                }

                // Garbage collect a vyčkej na uvolnění všech COM objektů
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // The cursor is reset in finally, so it returns to normal after an exception too.
                Cursor.Current = Cursors.Default;
            }
        
        }

        private static void PDFConversion(string wordFile, string pdfFile)
        {
            // An empty source path returns before Word is started, so no PDF is written and
            // callers find no file.
            if (wordFile == "") 
				return;

				// Word is started outside the try. Once it exists, the finally block always quits
				// it, whether the open or the export fails.
				Word._Application winWord = new Word.ApplicationClass();
			    Word._Document document = null;
            
            // Passing Type.Missing by ref makes Word use its own default for each optional
            // parameter of Open and Close.
            object missing = System.Type.Missing;
            object oSourceDoc = wordFile;

            // všechny popisky jsou z http://msdn.microsoft.com/en-us/library/bb221057.aspx

            // Zvolený formát konverze - PDF
            WdExportFormat exportFormat = Word.WdExportFormat.wdExportFormatPDF;

            // Do not open the new file after exporting.
            bool openAfterExport = false;

            // Exports a version of the document optimized for print.
            WdExportOptimizeFor optimizeFor = Word.WdExportOptimizeFor.wdExportOptimizeForPrint;

            // Specify how pages are exported.
            WdExportRange exportRange = Word.WdExportRange.wdExportAllDocument;

            // Specify the starting and ending page numbers (used only with wdExportFromTo).
            int from = 0;
            // from and to are ignored, because the range is the whole document.
            int to = 0;

            // Specify how content is exported.
            WdExportItem wdExportItemValue = Word.WdExportItem.wdExportDocumentContent;

            // includeDocProps carries the document properties into the PDF. keepIRM keeps the
            // information rights management permissions.
            bool includeDocProps = true;
            bool keepIRM = true;

            // Specify how bookmarks are handled when ExportFormat is wdExportFormatPDF. 
            // Word bookmark names are preserved.
            WdExportCreateBookmarks wdExportCreateBookmarksValue = Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks;

            // docStructureTags adds structure tags to the PDF. bitmapMissingFonts draws text as
            // bitmaps where a font cannot be embedded. useISO19005_1 set to false means the output
            // is not limited to PDF/A-1.
            bool docStructureTags=true;
            bool bitmapMissingFonts =true;
            bool useISO19005_1 = false;

            try 
			{
                Cursor.Current = Cursors.WaitCursor;
				document = winWord.Documents.Open (ref oSourceDoc, 
					ref missing, ref missing, ref missing, ref missing, 
					ref missing, ref missing, ref missing, ref missing,
					ref missing, ref missing, ref missing, ref missing,
					ref missing, ref missing, ref missing);

                // The export is skipped when Open returns no document, so no PDF appears and
                // callers print no success message.
                if (document != null)
                {
                    // https://msdn.microsoft.com/en-us/library/bb255871.aspx
                    document.ExportAsFixedFormat(pdfFile,
                        exportFormat,
                        openAfterExport,
                        optimizeFor,
                        exportRange,
                        from,
                        to,
                        wdExportItemValue,
                        includeDocProps,
                        keepIRM,
                        wdExportCreateBookmarksValue,
                        docStructureTags,
                        bitmapMissingFonts,
                        useISO19005_1,
                        ref missing);
                }
            }
            finally 
            {
                if (document != null)
                {
                    document.Close(ref missing, ref missing, ref missing);
                    document = null;
                }

                if (winWord != null)
                {
                    // Quit ends the Word instance started above. Without it, each conversion would
                    // leave a Word process running.
                    winWord.Quit(ref missing, ref missing, ref missing);
                    winWord = null;
                }

                // Garbage collect a vyčkej na uvolnění všech COM objektů
                GC.Collect();
                GC.WaitForPendingFinalizers();

                Cursor.Current = Cursors.Default;
            }
        }

        // http://www.codeproject.com/Articles/60866/Offline-Printing-through-PDF-Virtual-Printer
        private static void PDFPrint(string wordFile, string printerName)
        {
            Word._Application winWord = new Word.ApplicationClass();
            Word._Document document = null;
            // Alerts are turned off so that no Word dialog waits for a user during an unattended
            // print.
            winWord.DisplayAlerts = WdAlertLevel.wdAlertsNone;

            object oSourceDoc = wordFile;
            object oPrinterName = "";
            object missing = System.Type.Missing;

            // uložení implicitní tiskárny (a obnovení po tisku)
            string defPrinterName=null;

            try 
			{
                Cursor.Current = Cursors.WaitCursor;
                document = winWord.Documents.OpenOld(ref oSourceDoc,
                    ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing);

                // The printer Word had as active is saved before switching. If opening the
                // document throws, defPrinterName stays null and the restore in finally is
                // skipped.
                defPrinterName = winWord.ActivePrinter;
                winWord.ActivePrinter = printerName;

                // Tisk všech stránek
                Object background = true;
                Object append = false;
                Object printToFile = false;
                winWord.ActiveDocument.PrintOutOld(
                    ref background,
                    ref append,
                    ref missing,
                    ref oPrinterName,
                    ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref printToFile, ref missing,
                    ref missing, ref missing);

                // Čekání než se dokončí (nejde ruční zastavení procesu)
                while (winWord.BackgroundPrintingStatus > 0)
                {
                    // Checks every 250 ms and has no time limit, so a job that never finishes
                    // keeps this call waiting.
                    Thread.Sleep(250);
                }
            }

            finally 
			{
                // The saved printer is set back before the document closes and Word quits.
                if (defPrinterName != null)
                    winWord.ActivePrinter = defPrinterName;

                if (document != null)
                {
                    document.Close(ref missing, ref missing, ref missing);
                    document = null;
                }

                if (winWord != null)
                {
                    winWord.Quit(ref missing, ref missing, ref missing);
                    winWord = null;
                }

                // Garbage collect a vyčkej na uvolnění všech COM objektů
                GC.Collect();
                GC.WaitForPendingFinalizers();

                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Setting the text below raises edtCertifikat_TextChanged, which ticks the signing
        /// checkbox.
        /// </summary>
        private void btnCertifikat_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.FileName = edtCertifikat.Text;
                openDialog.Filter = "Soubory certikátu (*.*)|*.*";
                openDialog.FilterIndex = 0;
                openDialog.RestoreDirectory = true;

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    edtCertifikat.Text = openDialog.FileName;
                }
            }
        }


        /// <summary>
        /// Signs pdfFile in place. The signed output goes to a sibling file, then the original is
        /// deleted and replaced by it. For C:\out\a.pdf the temporary file is
        /// C:\out\a[podepsáno].pdf.
        /// </summary>
        private static void PDFPodpis(string pdfFile, string certFile, string certPwd)
        {
            // tmpFile starts empty, so the File.Exists check in finally is false when an exception
            // comes before the name is built.
            string tmpFile = "";
            try
            {
                // A missing PDF becomes an exception carrying the path. Both callers catch it and
                // report the message.
                if (!File.Exists(pdfFile))
                    throw new Exception(string.Format("Soubor {0} nebyl nalezen.", pdfFile));

                PDFSign.ApplicationLicense("YOUR-PDFSIGN-LICENSE-KEY");
				// https://www.ca-soft.com/products/pdfsigning/
                PDFSign.ResetPDFSignatureStructure();
                // All signing settings are set on PDFSign first. SignPDFFile, called last, is the
                // only call that writes output.
                PDFSign.SetSigningCertificate(certFile, certPwd);

                // https://www.ca-soft.com/products/pdfsigning/pdf_signing_with_visible_signature.php
                PDFSign.SignaturePosition = SignatureLocation.TopLeft;
                PDFSign.SignedBy = "Signed by text:";
                PDFSign.DateFormat = "yyyy-MM-dd";
                PDFSign.TSAServerURL = "http://www.ca-soft.com/request.aspx";

                PDFSign.CertifyDocument = CertifyMethod.NoCertifyFormFilling;
                
                tmpFile = Path.GetDirectoryName(pdfFile) + @"\" + Path.GetFileNameWithoutExtension(pdfFile) + @"[podepsáno].pdf"; 
                PDFSign.SignPDFFile(pdfFile, tmpFile);
                
                // The original is deleted before the move because File.Move does not overwrite an
                // existing target.
                File.Delete(pdfFile);
                File.Move(tmpFile, pdfFile);
            }
            finally
            {
                // After a successful move the temporary file is gone, so this only clears what a
                // failed signing or move left behind.
                if (File.Exists(tmpFile))
                {
                    File.Delete(tmpFile);
                }
            }
        }

        /// <summary>
        /// All three radio buttons share this handler. It fires for the button being cleared and
        /// for the one being checked, and recalculating both times gives the same result.
        /// </summary>
        private void boxUseWord_CheckedChanged(object sender, EventArgs e)
        {
            EnableConversionGroup();
        }

        private void EnableConversionGroup()
        {
            // The PDF path controls are active for the Word and OpenOffice routes; the printer
            // list is active only for the printer route.
            lblPdfFile.Enabled = 
            edtPdfFile.Enabled = 
            btnPdfFile.Enabled = (boxUseWord.Checked || boxUseOO.Checked);

            lblTiskarna.Enabled = 
            boxTiskarna.Enabled = (boxUsePrinter.Checked);
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {   
            // The designer sets boxUseWord.Checked before attaching CheckedChanged, so the initial
            // enabled state is only applied here.
            EnableConversionGroup();
        }

        /// <summary>
        /// Runs a conversion without the form. conversionType is W, P or O in either case, and
        /// targetStr is the PDF path or, for P, the printer name. A conversion error is written to
        /// standard error and skips signing. With any other letter nothing is converted, but the
        /// target is still deleted, so a requested signing then reports the file as not found.
        /// </summary>
        public static void ConvertDocument(char conversionType, string sourceFile, string targetStr, string certifFile, string certifPassword)
        {
            try 
            {
                // Any old target is removed first, so the File.Exists checks below report only
                // this run's output. In printer mode the target is the printer's name, not a file.
                if (Char.ToUpper(conversionType) != 'P')
                    File.Delete(targetStr);

                switch (Char.ToUpper(conversionType))
                {
                    // konverze s využitím MS Word 2007
                    case 'W':
                        PDFConversion(sourceFile, targetStr);
                        // The success message appears only if the PDF exists afterwards. If Word
                        // wrote nothing, nothing is printed.
                        if (File.Exists(targetStr))
                            Console.WriteLine("PDF soubor byl uložen.");

                        break;

                    // tisk na virtuální tiskárnu
                    case 'P':
                        PDFPrint(sourceFile, targetStr);
                        // This message is printed whenever PDFPrint returns, since the printed
                        // output is not looked for here.
                        Console.WriteLine("Dokument byl odeslán na virtuální tiskárnu.");
                        break;

                    // konverze s využitím OpenOffice
                    case 'O':
                        PDFConversionOO(sourceFile, targetStr);
                        if (File.Exists(targetStr))
                            Console.WriteLine("PDF soubor byl uložen.");

                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Během ukládání PDF došlo k chybě!\n" + ex.Message);
                return;
            }

            // podpis certifikátem
            if ((certifFile != "") && (certifPassword != ""))
            {
                // In printer mode the file signed is the source path with a .pdf extension, e.g.
                // C:\docs\report.docx gives C:\docs\report.pdf.
                try 
                {
                    // Word and OpenOffice write the PDF at the target; otherwise it is the source's PDF.
                    PDFPodpis((Char.ToUpper(conversionType) == 'W' || Char.ToUpper(conversionType) == 'O') ? targetStr : Path.ChangeExtension(sourceFile, "pdf"),
                        certifFile, certifPassword);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Během podepisování PDF došlo k chybě!\n" + ex.Message);
                }
            }
        }


        private void btnUlozit_Click(object sender, EventArgs e)
        {
            // ValidateForm marks each missing field with errorProvider; if any is missing, nothing
            // else runs.
            if (!ValidateForm()) return;

            try 
            {
                if (boxUseWord.Checked)
                {
                    PDFConversion(edtWordFile.Text, edtPdfFile.Text);
                    if (File.Exists(edtPdfFile.Text))
                        MessageBox.Show("PDF soubor byl uložen.", "Informace",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                } 
                else if (boxUsePrinter.Checked)
                {
                    // boxTiskarna.Text holds the selected printer name. It is empty when no
                    // printer was selected.
                    PDFPrint(edtWordFile.Text, boxTiskarna.Text);
                    
                    MessageBox.Show("Dokument byl odeslán na virtuální tiskárnu.", "Informace",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (boxUseOO.Checked)
                {
                    PDFConversionOO(edtWordFile.Text, edtPdfFile.Text);
                    if (File.Exists(edtPdfFile.Text))
                        MessageBox.Show("PDF soubor byl uložen.", "Informace",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Během ukládání PDF došlo k chybě!\n" + ex.Message, "Chyba",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning here keeps signing from running after a failed conversion.
                return;
            }


            if (boxPodpis.Checked)
            {
                try 
                {
                    // The file signed is always the PDF path box, including on the printer route.
                    PDFPodpis(edtPdfFile.Text, edtCertifikat.Text, edtHeslo.Text);
                    MessageBox.Show(string.Format("Podepsaný PDF soubor byl uložen jako {0}.", edtPdfFile.Text), "Informace",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Během podepisování PDF došlo k chybě!\n" + ex.Message, "Chyba",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void btnStorno_Click(object sender, EventArgs e)
        {
            Close();
        }

        private bool ValidateForm()
        {
            // Earlier error marks are cleared first. Every check then runs, so all empty fields
            // are marked in one pass.
            errorProvider.Clear();
            bool platny = true;

            if (edtWordFile.Text == "") 
            {
                errorProvider.SetError(edtWordFile, "Zadejte cestu k souboru!");
                platny = false;
            }

            // The PDF path is required on every route, including printing.
            if (edtPdfFile.Text == "")
            {
                errorProvider.SetError(edtPdfFile, "Zadejte cestu k souboru!");
                platny = false;
            }

            // The certificate and password are required only when signing is ticked.
            if (boxPodpis.Checked)
            {
                if (edtCertifikat.Text == "")
                {
                    errorProvider.SetError(edtCertifikat, "Zadejte cestu k souboru!");
                    platny = false;
                }

                if (edtHeslo.Text == "")
                {
                    errorProvider.SetError(edtHeslo, "Zadejte heslo!");
                    platny = false;
                }
            }
            return platny;
        }

        private void edtCertifikat_TextChanged(object sender, EventArgs e)
        {
            // A non-empty certificate path ticks signing. Clearing the path does not untick it.
            if (edtCertifikat.Text != "") boxPodpis.Checked = true;
        }


    }
}
