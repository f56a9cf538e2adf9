using System;
using System.Windows.Forms;

namespace Doc2Pdf
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        internal static void Main(string[] args)
        {
            // příkazový řádek: <W|P|O> <zdroj> <cíl> [<certifikát> <heslo>]
            if (args.Length >= 3 && args.Length <= 5)
            {
                frmMain.ConvertDocument(args[0][0], args[1], args[2],
                    (args.Length > 3) ? args[3] : "", (args.Length > 4) ? args[4] : "");
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
