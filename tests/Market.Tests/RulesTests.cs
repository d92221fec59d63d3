/*
 * Unit tests of version parsing and comparison and of reading installed softs from the Uninstall
 * registry key. SoftVersion is expected to drop trailing zero parts, read a non-numeric part as 0,
 * and compare parts numerically with missing parts counted as zero.
 */
using Market.Modele;
using Xunit;

namespace Market.Tests
{
    public class RulesTests : MarketTest
    {
        [Fact]
        public void SoftVersionComparison()
        {
            // "2.beta.5" gives 2.0.5: the inner zero stays and only trailing zeros go. "1.10"
            // beats "1.9" because 10 > 9 as numbers. "1.2" and "1.2.0" are neither less nor
            // greater.
            Assert.Equal("1.2", SoftVersion.Parse("1.2.0").ToString());
            Assert.Equal("0", SoftVersion.Parse(null).ToString());
            Assert.Equal("0", SoftVersion.Parse("..").ToString());
            Assert.Equal("2.0.5", SoftVersion.Parse("2.beta.5").ToString());
            Assert.True(SoftVersion.Parse("1.10") > SoftVersion.Parse("1.9"));
            Assert.True(SoftVersion.Parse("1.2") < SoftVersion.Parse("1.2.3"));
            Assert.False(SoftVersion.Parse("1.2") < SoftVersion.Parse("1.2.0"));
            Assert.False(SoftVersion.Parse("1.2") > SoftVersion.Parse("1.2.0"));
            Assert.False(SoftVersion.Parse("3 (1)") < SoftVersion.Parse("3.0.1"));
        }

        [Fact]
        public void NewerSkipsADesuetOldVersion()
        {
            // isNewer is true for 2.0 over 1.0, until the older version is marked desuet.
            Connexion.xmlversion v1 = new Connexion.xmlversion { numero = "1.0" };
            Connexion.xmlversion v2 = new Connexion.xmlversion { numero = "2.0" };
            Assert.True(SoftVersion.isNewer(v2, v1));
            Assert.False(SoftVersion.isNewer(v1, v2));
            v1.desuet = true;
            Assert.False(SoftVersion.isNewer(v2, v1));
        }

        [Fact]
        public void InstalledSoftsReadsTheUninstallEntries()
        {
            // The entries cover a Version value instead of DisplayVersion, a braced key with only
            // VersionMajor, a name with its version after it, two architectures told apart in the
            // name, and a DisplayIcon path.
            entree("Web Navigator", "DisplayName", "Web Navigator", "Version", "1.2", "UninstallString", "C:\\Web\\unins.exe");
            entree("{abc}", "VersionMajor", "7");
            entree("Mail", "DisplayName", "Mail Courier 3.0");
            entree("Text Writer x86", "DisplayName", "Text Writer x86", "DisplayVersion", "4.0");
            entree("Text Writer x64", "DisplayName", "Text Writer x64", "DisplayVersion", "5.0", "DisplayIcon", "/no/file.exe");
            InstalledSofts installed = new InstalledSofts(new Master());
            installed.refreshList();
            string exe;

            // Patterns match display names, or the key name where there is none, as "^{abc}$"
            // shows. "3.0" comes from the name's text, and the second argument picks x86 or x64.
            // An unknown architecture, an empty pattern or a soft with no entry finds nothing.
            Assert.Equal("1.2", installed.getVersion("^Web Navigator", "", "", out exe));
            Assert.Equal("", exe);
            Assert.Equal("C:\\Web\\unins.exe", installed.getUninstall("^Web Navigator", null));
            Assert.Equal("7", installed.getRegistryVersion("^{abc}$", ""));
            Assert.Equal("3.0", installed.getRegistryVersion("^Mail Courier", ""));
            Assert.Equal("5.0", installed.getVersion("^Text Writer", "x64", "", out exe));
            Assert.Equal("Text Writer x86", installed.getInstalledName("^Text Writer", "x86"));
            Assert.Equal("/no/file.exe", installed.getExec("^Text Writer", "x64"));
            Assert.False(installed.isInstalled("^Text Writer", "arm"));
            Assert.False(installed.isInstalled("", ""));
            Assert.Equal("", installed.getVersion("^Sheet Calc", "", "", out exe));
        }
    }
}
