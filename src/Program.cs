using System;
using System.Windows.Forms;

namespace GTOMP
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && args[0] == "CodeViewer")
            {
                CodeViewer cv = new CodeViewer();
                cv.LNG = new LanguageTranslate();
                cv.GT = new JaltaNex.GTModule(args.Length > 1 ? args[1] : "GT800X480A-C903PA", 0);
                cv.CurrentLanguage = "English";
                Application.Run(cv);
                return;
            }
            string model = args.Length > 0 ? args[0] : "GT800X480A-C903PA";
            Application.Run(new FormPack("English", model, 0));
        }
    }
}
