/*
 * Starts the configuration program: logging is set up from log4net.config beside the executable,
 * then the main MDI window runs until closed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DashConfig
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMainMDI());
        }
    }
}
