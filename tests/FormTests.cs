/*
 * Drives the main window through its controls. Each test shows a new frmMain, lets it handle its
 * pending messages, and then sets or clicks controls it looks up anywhere in the control tree. It
 * checks their Enabled and Checked state, or the text that the form's private ErrorProvider holds
 * for them. That field is non-public, so ErrorOf reads it through reflection.
 */
using System.Reflection;
using System.Windows.Forms;
using Doc2Pdf;
using Xunit;

// The window as Program creates it, shown under Xvfb, its controls found by name.
public class FormTests
{
    private static frmMain ShowForm()
    {
        // Every test gets its own form, so no ticks, texts or errors carry over from one test to
        // the next.
        frmMain form = new frmMain();
        form.Show();
        // DoEvents handles the messages that Show queued before the test reads or changes any
        // control.
        Application.DoEvents();
        return form;
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
        // Find with true searches nested containers too. No match gives an empty array, so [0]
        // throws; a control of another type makes the cast throw.
        return (T)form.Controls.Find(name, true)[0];
    }

    private static string ErrorOf(Form form, string name)
    {
        // GetField returns null when no such field exists, and GetValue on that null throws, so
        // renaming the field breaks every test that uses ErrorOf.
        ErrorProvider errorProvider = (ErrorProvider)typeof(frmMain)
            .GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        return errorProvider.GetError(Find<Control>(form, name));
    }

    [Fact]
    public void SaveWithEmptyFieldsMarksThemAndRunsNothing()
    {
        using (frmMain form = ShowForm())
        {
            // With every field empty, the save click is expected to mark both path fields but
            // leave the certificate unmarked while signing is unticked.
            Find<Button>(form, "btnUlozit").PerformClick();
            Assert.Equal("Zadejte cestu k souboru!", ErrorOf(form, "edtWordFile"));
            Assert.Equal("Zadejte cestu k souboru!", ErrorOf(form, "edtPdfFile"));
            Assert.Equal("", ErrorOf(form, "edtCertifikat"));

            // Ticking signing makes the certificate and the password required on the next save
            // click.
            Find<CheckBox>(form, "boxPodpis").Checked = true;
            Find<Button>(form, "btnUlozit").PerformClick();
            Assert.Equal("Zadejte cestu k souboru!", ErrorOf(form, "edtCertifikat"));
            Assert.Equal("Zadejte heslo!", ErrorOf(form, "edtHeslo"));
        }
    }

    [Fact]
    public void TypingACertificateTicksSigning()
    {
        using (frmMain form = ShowForm())
        {
            // Only the text is set, with no click, so ticking the box must come from the form
            // reacting to the text changing.
            Find<TextBox>(form, "edtCertifikat").Text = "certifikat.pfx";
            Assert.True(Find<CheckBox>(form, "boxPodpis").Checked);
        }
    }

    [Fact]
    public void ConversionChoiceEnablesThePdfPathOrThePrinter()
    {
        using (frmMain form = ShowForm())
        {
            TextBox pdfFile = Find<TextBox>(form, "edtPdfFile");
            ComboBox printer = Find<ComboBox>(form, "boxTiskarna");
            Assert.True(pdfFile.Enabled);
            Assert.False(printer.Enabled);

            // Choosing the printer swaps which of the two controls is usable; choosing OpenOffice
            // swaps them back.
            Find<RadioButton>(form, "boxUsePrinter").Checked = true;
            Assert.False(pdfFile.Enabled);
            Assert.True(printer.Enabled);

            Find<RadioButton>(form, "boxUseOO").Checked = true;
            Assert.True(pdfFile.Enabled);
            Assert.False(printer.Enabled);
        }
    }

    [Fact]
    public void StornoClosesTheWindow()
    {
        // No using block here, because the test expects the Storno click itself to close and
        // dispose the form.
        frmMain form = ShowForm();
        Find<Button>(form, "btnStorno").PerformClick();
        Assert.True(form.IsDisposed);
    }
}
