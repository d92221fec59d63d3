using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Security.Principal;

namespace UpdateMarket
{
    internal static class Program
    {
        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] argv)
        {
            // Restart program and run as admin
            var identity = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (!identity.IsInRole(WindowsBuiltInRole.Administrator))
            {
                RunElevated(Application.ExecutablePath, string.Join(" ", argv));
                // The elevated copy gets the original arguments, such as "/alone" or "/force"; if
                // the prompt is declined the copy never starts and this one still exits.
                Process.GetCurrentProcess().Kill();
            }
            if (argv.Length>0 && argv[0]=="/alone")
            {
                Process UpdateMarket;
                UpdateMarket = new Process();
                // Element zero is this executable, and no arguments are passed, so the new
                // instance takes the normal path instead of looping on "/alone".
                UpdateMarket.StartInfo.FileName = Environment.GetCommandLineArgs()[0];
                UpdateMarket.Start();
                Application.Exit();
                return;
            }
            
            //Kill all process AltetroMarket
            Process[] AllProcess = Process.GetProcesses();
            foreach (Process item in AllProcess)
            {
                // ProcessName has no ".exe" extension, so the match is against the bare name.
                if (item.ProcessName.Equals("Altetro Market"))
                {
                    item.Kill();
                }
            }
            // Only the first argument is checked, so "/force" has no effect in any other position.
            bool bForce = (argv.Length > 0 && argv[0]=="/force");


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(bForce));
        }
        static void RunElevated(string fileName, string arguments)
        {
            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.Verb = "runas";
            processInfo.Arguments = arguments;
            processInfo.FileName = fileName;
            try
            {
                Process.Start(processInfo);
            }
            catch
            {
            }
        }
    }
}
