/*
 * Tests of the install task queue with real setups. The downloaded setup program carries a soft's
 * name and version after its bytes, and running it writes or deletes that soft's Uninstall entry
 * under HKEY_CURRENT_USER. Before each test the constructor shows a main window for a fresh 64-bit
 * Master. ancienne installs an older version outside the queue, and executer queues one task and
 * pumps messages until nothing is running or queued. Results are read back through
 * aviables.getByID, progress events and the server's request log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Market.Modele;
using Xunit;

namespace Market.Tests
{
    public class InstallTests : MarketTest
    {
        private Master modele;
        private PagePrincipale page;

        public InstallTests()
        {
            modele = new Master();
            modele.Is64bit = true;
            page = new PagePrincipale(modele, false);
            page.Show();
        }

        /// <summary>
        /// Installs an older version with its own setup from the stand-in server, then reads the list again.
        /// </summary>
        private void ancienne(int version)
        {
            // The setup is saved in the test folder under its number and run to completion, so its
            // registry entry exists before fillGrid reads installed versions again.
            string setup = Path.Combine(Serveur.dossier, "setup" + version + ".exe");
            new WebClient().DownloadFile("http://market-server.example/market/setup" + version + ".exe", setup);
            Process.Start(setup).WaitForExit();
            modele.fillGrid(false, null, false);
        }

        private Soft executer(int softid, bool install)
        {
            modele.addTask(new Master.Task(modele.aviables.getByID(softid), install));
            // Waiting on both conditions makes any task queued behind this one finish too, before
            // the soft is read back.
            attendre(() => modele.runningtask == null && modele.TodoList.Count == 0);
            return modele.aviables.getByID(softid);
        }

        [Fact]
        public void InstallLeavesTheSoftAtTheCatalogVersion()
        {
            // Installing soft 1 is expected to end at catalog version 2 and to log a download
            // request.
            Soft web = executer(1, true);
            Assert.True(web.installed);
            Assert.Equal("2", web.versioninstalled.ToString());
            Assert.Contains("download {", log());
        }

        [Fact]
        public void UpdateOfAnOlderVersion()
        {
            ancienne(201);
            modele.param.channel = "beta";
            // After the older setup 201 runs, the beta channel makes soft 2 updatable, and
            // updating is expected to leave it at 3.2.
            modele.fillGrid(true, null, false);
            Assert.True(modele.aviables.getByID(2).isUpdatable());
            Assert.Equal("3.2", executer(2, true).versioninstalled.ToString());
        }

        [Fact]
        public void Uninstall()
        {
            ancienne(101);
            Assert.True(modele.aviables.getByID(1).installed);
            Assert.False(executer(1, false).installed);

            // A custom uninstall command is for silent uninstalls: without them, the entry's own switch stays.
            ancienne(101);
            modele.param.silentInstall = false;
            modele.aviables.getByID(1).commandunistall = "/S";
            Assert.False(executer(1, false).installed);
        }

        [Fact]
        public void InstallLeavesAProcessOfAnotherNameRunning()
        {
            // A process named sleep keeps running while soft 1's executable is set to sleeper.exe,
            // a different name. The install must succeed without ending that process, which the
            // test kills itself.
            using (Process sleep = Process.Start("sleep", "60"))
            {
                modele.aviables.getByID(1).executable = Path.Combine(Serveur.dossier, "sleeper.exe");
                Assert.True(executer(1, true).installed);
                Assert.False(sleep.HasExited);
                sleep.Kill();
            }
        }

        [Fact]
        public void DownloadIsRetriedOnceTheServerIsBack()
        {
            // The proxy that points at the test server is saved, and every request goes to port 1
            // so the download fails. Forms already open are recorded so that the retry box is the
            // only new one. The finally block restores the proxy and cancels any box left open, so
            // a failed assertion leaves no modal loop waiting.
            IWebProxy serveur = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            List<Form> avant = Application.OpenForms.Cast<Form>().ToList();
            try
            {
                modele.addTask(new Master.Task(modele.aviables.getByID(1), true));
                // The message box asks to retry: answer it once the server is reachable again.
                attendre(() => Application.OpenForms.Cast<Form>().Except(avant).Any());
                WebRequest.DefaultWebProxy = serveur;
                Form question = Application.OpenForms.Cast<Form>().Except(avant).First();
                // Setting DialogResult through Invoke closes the box on the thread that owns it;
                // Retry is expected to download again, now through the server.
                question.Invoke(new MethodInvoker(() => question.DialogResult = DialogResult.Retry));
                attendre(() => modele.runningtask == null);
                Assert.True(modele.aviables.getByID(1).installed);
            }
            finally
            {
                WebRequest.DefaultWebProxy = serveur;
                foreach (Form f in Application.OpenForms.Cast<Form>().Except(avant).ToList())
                    f.Invoke(new MethodInvoker(() => f.DialogResult = DialogResult.Cancel));
            }
        }

        [Fact]
        public void NeedremoveUninstallsThenInstalls()
        {
            ancienne(401);
            List<string> infos = new List<string>();
            // Every progress event records the soft's infos text, so the order of the uninstall
            // and install steps can be checked.
            modele.aviables.getByID(4).updateProgress += (s, e) => infos.Add(((Soft)s).infos);
            Assert.Equal("2", executer(4, true).versioninstalled.ToString());
            Assert.True(infos.IndexOf("Uninstalling Sheet Calc ...") < infos.IndexOf("Installing Sheet Calc ..."));
            // This check is needed because a missing "Uninstalling" message gives IndexOf -1,
            // which would pass the order check above.
            Assert.Contains("Uninstalling Sheet Calc ...", infos);
        }

        [Fact]
        public void NeedremoveOfASoftNotInstalledInstallsIt()
        {
            // With no older version installed, soft 4 is expected to install straight to 2.
            Soft calc = executer(4, true);
            Assert.True(calc.installed);
            Assert.Equal("2", calc.versioninstalled.ToString());
        }

        [Fact]
        public void TaskForAQueuedSoftIsNotAdded()
        {
            modele.pause = true;
            modele.addTask(new Master.Task(modele.aviables.getByID(1), true));
            modele.addTask(new Master.Task(modele.aviables.getByID(1), false));
            modele.addTask(new Master.Task(modele.aviables.getByID(3), false));
            modele.addTask(new Master.Task(modele.aviables.getByID(2), true));
            modele.addTask(new Master.Task(modele.aviables.getByID(3), true));
            Assert.Equal(1, modele.runningtask.soft.ID);
            Assert.Equal(new[] { 3, 2 }, modele.TodoList.ConvertAll(t => t.soft.ID));
            modele.pause = false;
            attendre(() => modele.runningtask == null && modele.TodoList.Count == 0);
            Assert.True(modele.aviables.getByID(1).installed);
            Assert.False(modele.aviables.getByID(3).installed);
            Assert.True(modele.aviables.getByID(2).installed);
        }
    }
}
