/*
 * Tests of the UpdateMarket updater window, which installs or reinstalls Market's own catalog
 * entry. Each run waits until the form has disposed itself, then reads the installed version
 * through a new Master's catalog. The request log shows whether a download and the "501" message
 * were sent.
 */
using System.Windows.Forms;
using Market.Modele;
using UpdateMarket;
using Xunit;

namespace Market.Tests
{
    public class UpdateMarketTests : MarketTest
    {
        /// <summary>
        /// Runs the updater's window until it closes, and gives the installed Market version.
        /// </summary>
        private static string miseAJour(bool force)
        {
            // With force true the updater is expected to reinstall even an up-to-date 1.1. An
            // empty string means no entry was found.
            Form1 form = new Form1(force);
            form.Show();
            attendre(() => form.IsDisposed);
            Soft soft = new Master().aviables.genereList(true).Find(s => s.nom == "Altetro Market");
            return soft.installed ? soft.versioninstalled.ToString() : "";
        }

        [Fact]
        public void InstallsTheMarketEntry()
        {
            Assert.Equal("1.1", miseAJour(false));
            Assert.Contains("\"message\": \"501\"", log());
        }

        [Fact]
        public void UpToDateIsLeftAloneUnlessForced()
        {
            entree("Altetro Market", "DisplayName", "Altetro Market", "DisplayVersion", "1.1");
            Assert.Equal("1.1", miseAJour(false));
            Assert.DoesNotContain("download", log());
            Assert.Equal("1.1", miseAJour(true));
            Assert.Contains("\"message\": \"501\"", log());
        }
    }
}
