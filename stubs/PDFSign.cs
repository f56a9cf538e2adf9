// Stand-in for PDFSign, a commercial PDF signing component sold with a licence key, which no
// registry serves. It holds only what frmMain.PDFPodpis calls. Its licence check accepts no key
// at all, so nothing is ever signed: it holds no signing or certificate code.
using System;

public enum SignatureLocation { TopLeft }

public enum CertifyMethod { NoCertifyFormFilling }

public static class PDFSign
{
    public static SignatureLocation SignaturePosition { get; set; }
    public static string SignedBy { get; set; }
    public static string DateFormat { get; set; }
    public static string TSAServerURL { get; set; }
    public static CertifyMethod CertifyDocument { get; set; }

    public static void ApplicationLicense(string licenseKey)
    {
        Refuse();
    }

    public static void ResetPDFSignatureStructure()
    {
        SignaturePosition = SignatureLocation.TopLeft;
        SignedBy = null;
        DateFormat = null;
        TSAServerURL = null;
        CertifyDocument = CertifyMethod.NoCertifyFormFilling;
    }

    public static void SetSigningCertificate(string certificateFile, string password)
    {
        Refuse();
    }

    public static void SignPDFFile(string pdfFile, string signedPdfFile)
    {
        Refuse();
    }

    private static void Refuse()
    {
        throw new UnauthorizedAccessException("The PDFSign licence key was not accepted.");
    }
}
