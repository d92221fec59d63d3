using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Market.Tests
{
    /// <summary>
    /// Starts the stand-in server (stubs/server.py) on a copy of its data, and sends every request through it.
    /// </summary>
    public class Serveur : IDisposable
    {
        public static string racine = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        public static string dossier = Path.Combine(Path.GetTempPath(), "market-tests-" + Guid.NewGuid().ToString("N"));
        public static string data = Path.Combine(dossier, "data.json");
        private Process process;

        public Serveur()
        {
            Directory.CreateDirectory(dossier);
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            process = Process.Start(new ProcessStartInfo("python3", "stubs/server.py " + port + " " + data) { WorkingDirectory = racine, UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch { Thread.Sleep(100); }
            }
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    [CollectionDefinition("serveur")]
    public class ServeurCollection : ICollectionFixture<Serveur> { }

    /// <summary>
    /// Each test starts from the stand-in's own data, an empty Uninstall key, no request log and no saved settings.
    /// </summary>
    [Collection("serveur")]
    public abstract class MarketTest
    {
        public const string uninstall = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        protected MarketTest()
        {
            File.Copy(Path.Combine(Serveur.racine, "stubs/market-data.json"), Serveur.data, true);
            File.Delete(Path.Combine(Serveur.dossier, "requests.log"));
            Registry.CurrentUser.DeleteSubKeyTree(uninstall, false);
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Market", "param.xml"));
        }

        /// <summary>
        /// Writes an Uninstall entry, from name and value pairs.
        /// </summary>
        protected static void entree(string cle, params string[] valeurs)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(uninstall + "\\" + cle))
            {
                for (int i = 0; i < valeurs.Length; i += 2)
                    key.SetValue(valeurs[i], valeurs[i + 1]);
            }
        }

        protected static string log()
        {
            string fichier = Path.Combine(Serveur.dossier, "requests.log");
            return File.Exists(fichier) ? File.ReadAllText(fichier) : "";
        }

        /// <summary>
        /// Runs the window's messages until the condition holds, for at most 30 seconds.
        /// </summary>
        protected static void attendre(Func<bool> condition)
        {
            for (DateTime fin = DateTime.Now.AddSeconds(30); !condition() && DateTime.Now < fin; Thread.Sleep(20))
                Application.DoEvents();
            Assert.True(condition());
        }
    }
}
