/*
 * Tests RegistryHelper against the folder named by the SQLTOOLBOX_REGISTRY variable, where each
 * key is a directory and each value a file. It also tests the installed state and window views
 * built from those values. Each test instance gets a fresh empty folder from the field
 * initialiser. Install writes both an uninstall entry, under the machine root, and the version
 * recorded under the user root. QueryProductState then reports the tool as up to date or out of
 * date by its version. The window test changes the shared window, then restores tab 0 and an empty
 * registry in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinEditors;
using Melretro.SQLtoolbox.DesktopClient.Controls;
using Melretro.SQLtoolbox.DesktopClient.Helper;
using Melretro.SQLtoolbox.DesktopClient.Tabs;
using Xunit;

namespace Melretro.SQLtoolbox.DesktopClient.Tests
{
    /// <summary>
    /// RegistryHelper on the registry stand-in, and the installed state that rests on it.
    /// </summary>
    public class RegistryTests
    {
        private const string ProductsPath = @"Software\Melretro\SQLtoolbox\Products";
        private const string UninstallPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Runs once per test, since xUnit makes a new instance for each; kept so the value files
        /// can be read directly.
        /// </summary>
        private readonly string folder = Registry.UseNew();

        private static void Install(string displayName, int productId, string version)
        {
            // The key is named after the display name, but the lookup in the uninstall test
            // matches the DisplayName value under any key name.
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE, UninstallPath + @"\" + displayName, "DisplayName", displayName);
            // The value name is the product id and the data is the version, so writing it again
            // overwrites the earlier version.
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, ProductsPath, productId.ToString(), version);
        }

        [Fact]
        public void StringValuesRoundTripAndMissingOnesReadEmpty()
        {
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Version", "1.2.0.0");
            // A value lands in a file at root/key path/value name, and its stored text ends in a
            // NUL character that GetStringValue does not return.
            Assert.Equal("1.2.0.0\0", File.ReadAllText(Path.Combine(this.folder, "HKEY_CURRENT_USER", "Software", "Melretro", "Test", "Version")));
            Assert.Equal("1.2.0.0", RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Version"));
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Owner", "Zoë Müller");
            // Non-ASCII text survives the round trip.
            Assert.Equal("Zoë Müller", RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Owner"));
            // A missing value and a missing key both read as the empty string rather than null or
            // an exception.
            Assert.Equal("", RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Other"));
            Assert.Equal("", RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\None", "Version"));

            RegistryHelper.DeleteValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Version");
            Assert.Equal("", RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\Test", "Version"));
        }

        [Fact]
        public void UninstallHiveFindsADisplayNameUnderAnyKey()
        {
            // Checked before any write, while the fresh folder has no uninstall entries.
            Assert.False(RegistryHelper.ExistsInUninstallHive("DisplayName", "Tool B"));
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE, UninstallPath + @"\{A}", "DisplayName", "Tool A");
            // Keys in different forms, braced or plain with spaces, are both searched.
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE, UninstallPath + @"\Longer key name B", "DisplayName", "Tool B");
            Assert.True(RegistryHelper.ExistsInUninstallHive("DisplayName", "Tool A"));
            Assert.True(RegistryHelper.ExistsInUninstallHive("DisplayName", "Tool B"));
            Assert.False(RegistryHelper.ExistsInUninstallHive("DisplayName", "Tool C"));
        }

        [Fact]
        public void ProductStateComparesTheRecordedVersion()
        {
            // Started in case this class runs before any test that creates the main window; it
            // does nothing if the server is already running.
            CatalogueServer.Start();
            Ui.App.RefreshMetadata();
            ToolboxProduct product = new ToolboxProduct(1);
            Assert.Equal(ProductInstalledState.Uninstalled, Ui.App.QueryProductState(product));
            Install("Melretro SQL Formatter", 1, "1.2.0.0");
            // The recorded version equals tool 1's catalogue version, which the product page shows
            // as Version: 1.2.0.0.
            Assert.Equal(ProductInstalledState.InstalledUpToDate, Ui.App.QueryProductState(product));
            Install("Melretro SQL Formatter", 1, "1.1.0.0");
            // Writing an older version over the first makes the same tool out of date.
            Assert.Equal(ProductInstalledState.InstalledOutOfDate, Ui.App.QueryProductState(product));
        }

        [Fact]
        public void WindowShowsInstalledToolsAndCountsUpdates()
        {
            // Ui.MainForm also makes the shared window the application's main window, so the
            // refresh below updates it.
            MainForm form = Ui.MainForm;
            Install("Melretro SQL Formatter", 1, "1.2.0.0");
            Install("Melretro Script Packager", 6, "0.9.0.0");
            try
            {
                Ui.App.RefreshMetadata();
                ToolGroupView installed = Ui.Field<ToolGroupView>(Ui.Field<ToolsTab>(form, "toolsTab"), "toolGroupInstalled");
                // The tabs refill after RefreshMetadata, so the Installed group is polled until it
                // holds tools 1 and 6 in that order.
                Assert.True(Ui.WaitUntil(() => Ui.Field<List<SmallProductView>>(installed, "tiles").Select(t => t.ProductId).SequenceEqual(new[] { 1, 6 })));
                SmallProductView[] tiles = Ui.Field<List<SmallProductView>>(installed, "tiles").ToArray();
                Assert.Equal("Installed. Check to download.", Ui.Invoke(() => Ui.Field<UltraCheckEditor>(tiles[0], "cbTitle").Text));
                // This text has two spaces after the first full stop.
                Assert.Equal("Update available.  Check to download.", Ui.Invoke(() => Ui.Field<UltraCheckEditor>(tiles[1], "cbTitle").Text));

                // Tab page 1's Tag holds the number of updates: 1, because only tool 6 is out of
                // date.
                Assert.Equal(1, Ui.Invoke(() => Ui.Field<BadgeTabControl>(form, "tabControl").TabPages[1].Tag));
                ToolGroupView updates = Ui.Field<ToolGroupView>(Ui.Field<UpdatesTab>(form, "updatesTab"), "toolGroupUpdates");
                Ui.Invoke(() => Ui.Field<BadgeTabControl>(form, "tabControl").SelectedIndex = 1);
                Assert.True(Ui.WaitUntil(() => updates.Text == "1 product updates available"));
                Assert.Equal(new[] { 6 }, Ui.Field<List<SmallProductView>>(updates, "tiles").Select(t => t.ProductId));
            }
            finally
            {
                // Tab 0, an empty registry and a fresh refresh leave the shared window without
                // installed tools for later tests.
                Ui.Invoke(() => Ui.Field<BadgeTabControl>(form, "tabControl").SelectedIndex = 0);
                Registry.UseNew();
                Ui.App.RefreshMetadata();
            }
        }
    }
}
