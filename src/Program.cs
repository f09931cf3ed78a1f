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
            string model = args.Length > 0 ? args[0] : "GT800X480A-C903PA";
            Application.Run(new FormPack("English", model, 0));
        }
    }
}
