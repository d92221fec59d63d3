/*
 * Tests of login, saved settings, the settings window and the remote task queue, each run against
 * the server process and data file that MarketTest resets before every test. Each test gets a
 * fresh Master from the constructor and sets fields of its param and log members. It then checks
 * the result in the model, in the server's data file Serveur.data, or in private controls of a
 * window reached by reflection. Window tests call Show and then pump messages with attendre, so
 * that timers and queued work get to run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Market.Modele;
using Xunit;

namespace Market.Tests
{
    public class AccountTests : MarketTest
    {
        private Master modele;

        public AccountTests()
        {
            modele = new Master();
        }

        /// <summary>
        /// Reads a private instance field of a form by name through reflection, so tests can reach
        /// designer controls such as tbComputerName. An unknown name makes GetField return null,
        /// and the call then throws NullReferenceException; a wrong T throws InvalidCastException.
        /// </summary>
        private static T champ<T>(object form, string nom)
        {
            return (T)form.GetType().GetField(nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void LoginWithTheRightPassword()
        {
            // These values are set before connecting because the checks below expect the login to
            // keep them while only computerid is filled in, with 1, from the server.
            modele.param.channel = "beta";
            modele.param.silentInstall = false;
            modele.param.notifications = true;
            Assert.True(modele.log.connect("demo", "demo-password"));
            Assert.True(modele.log.connected);
            Assert.Equal(1, modele.param.computerid);
            Assert.Equal("beta", modele.param.channel);
            Assert.False(modele.param.silentInstall);
            Assert.True(modele.param.notifications);
            // The login is expected to register this machine's name in the server's data file, in
            // the file's "key": "value" spacing.
            Assert.Contains("\"computername\": \"" + Environment.MachineName + "\"", File.ReadAllText(Serveur.data));

            // After connect(false), the computer id is expected to remain 1.
            modele.log.connect(false);
            Assert.Equal(1, modele.param.computerid);
        }

        [Fact]
        public void LoginWithAWrongPasswordOrNoLogin()
        {
            // A wrong password sets wrongpass and leaves login and pass empty. An empty login is
            // refused without setting wrongpass, so the flag tells the two failures apart.
            Assert.False(modele.log.connect("demo", "wrong"));
            Assert.True(modele.log.wrongpass);
            Assert.False(modele.log.connected);
            Assert.Equal("", modele.param.login);
            Assert.Equal("", modele.param.pass);

            Assert.False(modele.log.connect("", "demo-password"));
            Assert.False(modele.log.wrongpass);
            Assert.False(modele.log.connected);
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            modele.param.login = "demo";
            modele.param.computername = "BUREAU-2";
            modele.param.speedLimit = 50;
            modele.param.silentInstall = false;
            // The base class deletes param.xml before every test, so the values read back here can
            // only come from this save.
            modele.param.save();
            Parametres lu = Parametres.load();
            Assert.Equal("demo", lu.login);
            Assert.Equal("BUREAU-2", lu.computername);
            Assert.Equal(50, lu.speedLimit);
            Assert.False(lu.silentInstall);
        }

        [Fact]
        public void SettingsWindowShowsAndStoresTheSettings()
        {
            modele.param.computername = "BUREAU-2";
            modele.param.speedLimit = 200;
            modele.param.channel = "alpha";
            modele.param.silentInstall = false;
            // The window is expected to fill its controls from modele.param: speed 200 selects
            // index 6 of cbSpeed, and channel "alpha" selects index 2 of cbChannel.
            using (PageParametre page = new PageParametre(modele))
            {
                page.Show();
                Assert.Equal("BUREAU-2", champ<TextBox>(page, "tbComputerName").Text);
                Assert.Equal(6, champ<ComboBox>(page, "cbSpeed").SelectedIndex);
                Assert.Equal(2, champ<ComboBox>(page, "cbChannel").SelectedIndex);
                Assert.False(champ<CheckBox>(page, "CbSilent").Checked);

                // Ticking cbPopup is expected to update param.notifications at once, with no apply
                // step.
                champ<CheckBox>(page, "cbPopup").Checked = true;
                Assert.True(modele.param.notifications);

                // The refusal shows a message box: a timer closes it.
                Timer fermer = new Timer { Interval = 300 };
                // The timer ticks on the UI thread while the modal box runs its own message loop.
                // It closes every open form except the page itself.
                fermer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != page).ToList().ForEach(f => f.Close());
                fermer.Start();
                champ<TextBox>(page, "tbComputerName").Text = "PC1";
                champ<Button>(page, "btApplyName").PerformClick();
                // PerformClick returns only once the box is closed, so the timer is stopped after
                // it. The name "PC1" is expected to be refused, which leaves the old name in
                // place.
                fermer.Stop();
                Assert.Equal("BUREAU-2", modele.param.computername);
            }
        }

        [Fact]
        public void RemoteTasksAreQueuedAndReportedDone()
        {
            modele.Is64bit = true;
            using (PagePrincipale page = new PagePrincipale(modele, false))
            {
                page.Show();
                modele.log.connect("demo", "demo-password");
                // Tasks 7 and 8, installs of softs 1 and 2 for computer 1, are injected by
                // replacing the empty tasks array in the data file's text, so this depends on the
                // file's exact spacing.
                File.WriteAllText(Serveur.data, File.ReadAllText(Serveur.data).Replace("\"tasks\": []",
                    "\"tasks\": [{\"id\": 7, \"computerid\": 1, \"softid\": 1, \"action\": \"install\", \"status\": \"todo\"}," +
                    "{\"id\": 8, \"computerid\": 1, \"softid\": 2, \"action\": \"install\", \"status\": \"todo\"}]"));
                // With pause set, updateTasks is expected to make task 7 the running task and keep
                // task 8 queued without starting either.
                modele.pause = true;
                modele.updateTasks();
                Assert.Equal(1, modele.runningtask.soft.ID);
                Assert.Equal(2, modele.TodoList.Single().soft.ID);

                File.WriteAllText(Serveur.data, File.ReadAllText(Serveur.data).Replace("\"status\": \"todo\"\n  }\n ]", "\"status\": \"givingup\"\n  }\n ]"));
                modele.updateTasks();
                Assert.Empty(modele.TodoList);

                modele.pause = false;
                // Unpausing lets task 7 run to its end. The server file is then expected to show
                // it as done, in its newline and three-space layout.
                attendre(() => modele.runningtask == null);
                Assert.Contains("\"id\": 7,\n   \"computerid\": 1,\n   \"softid\": 1,\n   \"action\": \"install\",\n   \"status\": \"done\"", File.ReadAllText(Serveur.data));
            }
        }
    }
}
