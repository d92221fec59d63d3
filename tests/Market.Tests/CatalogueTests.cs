/*
 * Tests of the catalog and main window: which version of each soft is offered for the architecture
 * and channel, how installed versions under the Uninstall registry key compare with it, and when
 * the tray balloon reports updates. Registry entries are written with entree before Master is
 * built, because the model is expected to read them when it fills the list. The catalog comes from
 * the data file that MarketTest copies fresh, so the names, versions and sizes expected below come
 * from that file.
 */
using System.Collections.Generic;
using System.Linq;
using Market.Modele;
using Xunit;

namespace Market.Tests
{
    public class CatalogueTests : MarketTest
    {
        /// <summary>
        /// Finds a soft by display name. SingleOrDefault gives null when the name is absent, which
        /// the 32-bit check relies on, and throws if the name occurs twice.
        /// </summary>
        private static Soft soft(List<Soft> liste, string nom)
        {
            return liste.SingleOrDefault(s => s.nom == nom);
        }

        [Fact]
        public void MainWindowListsTheCatalogWithWhatIsInstalled()
        {
            // Sheet Calc installed at 1.0 is expected to show "1" in the installed column, with
            // catalog version 2 and "Update available".
            entree("Sheet Calc", "DisplayName", "Sheet Calc", "DisplayVersion", "1.0");
            Master modele = new Master();
            modele.Is64bit = true;
            using (PagePrincipale page = new PagePrincipale(modele, false))
            {
                page.Show();
                // Each row's cells after the first are joined with "|". A null value joins as an
                // empty string, which gives the empty installed column of softs that are not
                // installed.
                string[] lignes = page.grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
                    .Select(r => string.Join("|", r.Cells.Cast<System.Windows.Forms.DataGridViewCell>().Skip(1).Select(c => c.Value))).ToArray();
                Assert.Equal(new[] {
                    "Altetro Market|Internet||1.1|0.9 MB|Not installed",
                    "Mail Courier|Internet||3.1|1.4 MB|Not installed",
                    "Sheet Calc|Bureautique|1|2|1.1 MB|Update available",
                    "Text Writer|Bureautique||5|2.9 MB|Not installed",
                    "Web Navigator|Internet||2|2.4 MB|Not installed" }, lignes);
                // The skipped first cell is only checked for holding some value.
                Assert.NotNull(page.grid.Rows[0].Cells[0].Value);
            }
        }

        [Fact]
        public void UpdateNotificationOnlyWithNotificationsOn()
        {
            entree("Mail Courier", "DisplayName", "Mail Courier", "DisplayVersion", "3.0");
            Master modele = new Master();
            using (PagePrincipale page = new PagePrincipale(modele, false))
            {
                // With notifications off no balloon text is set, even for a call whose third
                // argument is true. Once notifications are on, only such a call is expected to
                // report Mail Courier's 3.0 against catalog 3.1 as "1 update(s) available".
                modele.fillGrid(true, null, true);
                Assert.Equal("", page.notifyIcon.BalloonTipText);
                modele.param.notifications = true;
                modele.fillGrid(false, null, false);
                Assert.Equal("", page.notifyIcon.BalloonTipText);
                modele.fillGrid(false, null, true);
                Assert.Equal("1 update(s) available", page.notifyIcon.BalloonTipText);
            }
        }

        [Fact]
        public void SilentStartKeepsTheWindowHidden()
        {
            // Built with true, the page is expected to hide itself after Show while its tray icon
            // stays visible; attendre pumps messages until then.
            using (PagePrincipale page = new PagePrincipale(new Master(), true))
            {
                page.Show();
                attendre(() => !page.Visible);
                Assert.True(page.notifyIcon.Visible);
            }
        }

        [Fact]
        public void ListTakesTheNewestVersionForTheArchitecture()
        {
            Master modele = new Master();
            modele.Is64bit = true;
            // For 64-bit, Web Navigator is offered at 2 and lists 1.2 as desuet, among five softs.
            // For 32-bit it is offered at 1.5 and Sheet Calc is absent.
            List<Soft> liste = modele.aviables.genereList(true);
            Assert.Equal("2", soft(liste, "Web Navigator").versionaviable.ToString());
            Assert.Equal(new[] { "1.2" }, soft(liste, "Web Navigator").versiondesuet);
            Assert.Equal(5, liste.Count);

            modele.Is64bit = false;
            liste = modele.aviables.genereList(false);
            Assert.Equal("1.5", soft(liste, "Web Navigator").versionaviable.ToString());
            Assert.Null(soft(liste, "Sheet Calc"));
        }

        [Fact]
        public void BetaVersionOnlyOnTheBetaChannel()
        {
            Master modele = new Master();
            // The default channel gets Mail Courier 3.1; only "beta" gets 3.2.
            Assert.Equal("3.1", soft(modele.aviables.genereList(true), "Mail Courier").versionaviable.ToString());
            modele.param.channel = "beta";
            Assert.Equal("3.2", soft(modele.aviables.genereList(true), "Mail Courier").versionaviable.ToString());
        }

        [Fact]
        public void UnreachableServerKeepsThePreviousList()
        {
            Master modele = new Master();
            List<Soft> liste = modele.aviables.genereList(true);
            // With baseurl moved to port 1 of the loopback address, genereList is expected to hand
            // back the very list object from before. A fresh Master calling genereList(false) is
            // expected to get null.
            modele.baseurl = "http://127.0.0.1:1/";
            Assert.Same(liste, modele.aviables.genereList(true));
            Assert.Equal(5, liste.Count);
            Assert.Null(new Master().aviables.genereList(false));
        }

        [Fact]
        public void NewerInstalledVersionIsReported()
        {
            // An installed 4.0, above catalog 3.1, makes isNewest true and sends a newversion
            // request. That request carries version "4", with the trailing zero dropped, and the
            // registry display name.
            entree("Mail Courier", "DisplayName", "Mail Courier", "DisplayVersion", "4.0");
            Soft mail = soft(new Master().aviables.genereList(true), "Mail Courier");
            Assert.True(mail.isNewest());
            Assert.Contains("newversion {", log());
            Assert.Contains("\"softid\": \"2\", \"version\": \"4\", \"installedname\": \"Mail Courier\"", log());
        }
    }
}
