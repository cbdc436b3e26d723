using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Melretro.SQLtoolbox.DesktopClient.Controls;
using Melretro.SQLtoolbox.DesktopClient.Helper;
using Melretro.SQLtoolbox.DesktopClient.Tabs;
using Xunit;

namespace Melretro.SQLtoolbox.DesktopClient.Tests
{
    /// <summary>
    /// Downloads and installs through SQLtoolboxApplication with the catalogue, registry and
    /// Windows Installer stand-ins.
    /// </summary>
    public class InstallTests
    {
        private readonly MainForm form;
        private readonly string registry;
        /// <summary>
        /// The folders the application read from App.config at its start.
        /// </summary>
        private static readonly string downloads = Ui.Field<string>(Ui.App, "downloadPath");
        /// <summary>
        /// Both folders are read by reflection from the application itself, so the tests delete and
        /// inspect the folders it really uses.
        /// </summary>
        private static readonly string tools = Ui.Field<string>(Ui.App, "installPath");

        public InstallTests()
        {
            this.registry = Registry.UseNew();
            this.form = Ui.MainForm;
            Ui.App.RefreshMetadata();
            // Removing both folders makes checks such as the install folder not existing after a
            // download meaningful.
            foreach (string folder in new[] { downloads, tools })
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Changes the effective user id through the C library, so it works only where libc can be
        /// loaded. The rights-warning test uses it.
        /// </summary>
        [DllImport("libc")]
        private static extern int seteuid(int uid);

        /// <summary>
        /// Puts the products in the cart, starts the operation on the UI thread and returns the
        /// status events until the operation's last event.
        /// </summary>
        private List<InstallInfo> Run(Action start, params int[] productIds)
        {
            // The list is locked on each add, because status events may arrive on a thread other
            // than the waiting one.
            List<InstallInfo> statuses = new List<InstallInfo>();
            ManualResetEvent done = new ManualResetEvent(false);
            EventHandler<InstallInfo> status = (sender, e) => { lock (statuses) { statuses.Add(e); } };
            // Only a completion event with null InstallInfo ends the wait. Events carrying an
            // argument are ignored.
            EventHandler<InstallInfo> completed = (sender, e) => { if (e == null) { done.Set(); } };
            Ui.App.OnInstallStatusChanged += status;
            Ui.App.OnInstallCompleted += completed;
            try
            {
                // The cart is changed on the UI thread. Products ticked beforehand stay in the
                // cart alongside these.
                Ui.Invoke(() =>
                {
                    foreach (int id in productIds)
                    {
                        Ui.App.AddProductToCart(id);
                    }
                });
                // The start action is posted, not invoked, so this thread goes straight to waiting
                // even if the action opens a modal dialog, as in the rights-warning test.
                Ui.Post(start);
                // A timeout after twenty seconds fails the test, and the handlers are removed in
                // finally either way.
                Assert.True(done.WaitOne(20000));
            }
            finally
            {
                Ui.App.OnInstallStatusChanged -= status;
                Ui.App.OnInstallCompleted -= completed;
            }
            // Once the end event has come, neither the installing flag nor the downloading flag
            // may still be set.
            Assert.False(Ui.App.Installing || Ui.App.Downloading);
            return statuses;
        }

        private static InstallInfo Last(List<InstallInfo> statuses, int productId)
        {
            // Takes the product's latest status. Last throws if the product raised none.
            return statuses.Last(s => s.Product.ID == productId);
        }

        private bool Registered(string displayName)
        {
            // Checks for the DisplayName value under the uninstall key named by the display name.
            return File.Exists(Path.Combine(this.registry, @"HKEY_LOCAL_MACHINE/Software/Microsoft/Windows/CurrentVersion/Uninstall", displayName, "DisplayName"));
        }

        private SmallProductView Tile(string group, int productId)
        {
            // Walks private fields from the tools tab to the named group's tiles. Single throws
            // unless exactly one tile there has the product id.
            return Ui.Field<List<SmallProductView>>(Ui.Field<ToolGroupView>(Ui.Field<ToolsTab>(this.form, "toolsTab"), group), "tiles").Single(t => t.ProductId == productId);
        }

        [Fact]
        public void DownloadOnlyFetchesTheTickedToolsAndEnablesTheTicksAgain()
        {
            SmallProductView first = this.Tile("toolGroupNew", 1);
            SmallProductView second = this.Tile("toolGroupAvailable", 6);
            // Tile 3's checkbox is taken before the run, so its Enabled state can be checked after
            // the run ends.
            UltraCheckEditor other = Ui.Field<UltraCheckEditor>(this.Tile("toolGroupAvailable", 3), "cbTitle");
            // Ticking tile 6 brings product 6 into the run, since Run puts only product 1 in the
            // cart.
            Ui.Invoke(() => Ui.Field<UltraCheckEditor>(second, "cbTitle").Checked = true);
            ToolGroupView group = Ui.Field<ToolGroupView>(Ui.Field<ToolsTab>(this.form, "toolsTab"), "toolGroupNew");

            // The posted action is the group's download button handler, called by reflection with
            // a null sender.
            List<InstallInfo> statuses = this.Run(() => Ui.Call(group, "btnDownload_Click", null, EventArgs.Empty), 1);

            foreach (int id in new[] { 1, 6 })
            {
                Assert.Contains(statuses, s => s.Product.ID == id && s.Phase == InstallPhase.Downloading);
                Assert.Equal(InstallPhase.DownloadComplete, Last(statuses, id).Phase);
                Assert.Equal(100, Last(statuses, id).Progress);
            }
            // Both packages land in the download folder, and a download alone never creates the
            // install folder.
            Assert.True(File.Exists(Path.Combine(downloads, "sqlformatter.msi")));
            Assert.True(File.Exists(Path.Combine(downloads, "scriptpackager.msi")));
            Assert.False(Directory.Exists(tools));
            // After the run, the first tile's tick is cleared and tile 3's checkbox is enabled
            // again.
            Assert.True(Ui.Invoke(() => !Ui.Field<UltraCheckEditor>(first, "cbTitle").Checked && other.Enabled));
        }

        [Fact]
        public void InstallRunsTheInstallerAndRecordsTheTool()
        {
            bool stateChanged = false;
            EventHandler changed = (sender, e) => stateChanged = true;
            Ui.App.OnLocalInstalledStateChanged += changed;
            List<InstallInfo> statuses;
            try
            {
                statuses = this.Run(() => Ui.App.InstallProductsInCart(), 1);
            }
            finally
            {
                Ui.App.OnLocalInstalledStateChanged -= changed;
            }

            Assert.Equal(InstallPhase.InstallComplete, Last(statuses, 1).Phase);
            string[] steps = statuses.Where(s => s.Phase == InstallPhase.Installing).Select(s => s.ProgressText).Distinct().ToArray();
            // The Installing texts, deduplicated in order of first appearance, begin with an empty
            // text and "Working" before the installer's action names.
            Assert.Equal(new[] { "", "Working", "Creating folders", "Copying files", "Updating component registration", "Registering product" }, steps);
            Assert.True(this.Registered("Melretro SQL Formatter"));
            // The installed version is recorded per product id under the current user, apart from
            // the uninstall entry.
            Assert.Equal("1.2.0.0", RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\SQLtoolbox\Products", "1"));
            Assert.True(File.Exists(Path.Combine(tools, "sqlformatter.exe")));
            Assert.True(stateChanged);
            Assert.Equal(ProductCategory.Installed, new ToolboxProduct(1).ProductCategory);
            // The Installed group gains its tile asynchronously, so the test polls rather than
            // asserting once.
            Assert.True(Ui.WaitUntil(() => Ui.Field<List<SmallProductView>>(Ui.Field<ToolGroupView>(Ui.Field<ToolsTab>(this.form, "toolsTab"), "toolGroupInstalled"), "tiles").Any(t => t.ProductId == 1)));
        }

        [Fact]
        public void InstallingAnUpdateLeavesTheUpdatesTab()
        {
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE, @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Melretro Script Packager", "DisplayName", "Melretro Script Packager");
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\SQLtoolbox\Products", "6", "1.0.0.0");
            Ui.App.RefreshMetadata();
            BadgeTabControl tabs = Ui.Field<BadgeTabControl>(this.form, "tabControl");
            // The second tab page's Tag becomes 1 for the pending update and returns to null once
            // the install is done.
            Assert.True(Ui.WaitUntil(() => Equals(tabs.TabPages[1].Tag, 1)));

            this.Run(() => Ui.App.InstallProductsInCart(), 6);
            Assert.Equal(ProductInstalledState.InstalledUpToDate, new ToolboxProduct(6).InstalledState);
            Assert.True(Ui.WaitUntil(() => tabs.TabPages[1].Tag == null));
        }

        [Fact]
        public void DownloadOnlyToolStopsAtTheDownload()
        {
            List<InstallInfo> statuses = this.Run(() => Ui.App.InstallProductsInCart(), 3);
            // Product 3 is download-only, so its last phase is DownloadComplete and the installer
            // never runs or registers it.
            Assert.Equal(InstallPhase.DownloadComplete, Last(statuses, 3).Phase);
            Assert.DoesNotContain(statuses, s => s.Phase == InstallPhase.Installing);
            Assert.True(File.Exists(Path.Combine(downloads, "queryplanviewer.msi")));
            Assert.False(this.Registered("Query Plan Viewer"));
        }

        [Fact]
        public void MissingPackageShowsItsErrorUntilDismissed()
        {
            List<InstallInfo> statuses = this.Run(() => Ui.App.InstallProductsInCart(), 4);
            Assert.Equal(InstallPhase.Error, Last(statuses, 4).Phase);
            // The 404 in the exception text comes from the catalogue server, which has no package
            // for product 4.
            Assert.Contains("404", Last(statuses, 4).Exception.Message);

            SmallProductView tile = this.Tile("toolGroupAvailable", 4);
            InstallProgressControl bar = Ui.Field<InstallProgressControl>(tile, "progressBar");
            // The error bar on the Available tile appears asynchronously, hence the poll.
            Assert.True(Ui.WaitUntil(() => bar.Visible && bar.IsError));
            Assert.StartsWith("The following error was encountered during the operation: ", Ui.Invoke(() => bar.ErrorMessage));

            // Calls the tile's retry-cancel handler as the bar would, which hides the bar and
            // unticks the product.
            Ui.Call(tile, "ProgressBar_OnRetryCanceled", bar, EventArgs.Empty);
            Assert.True(Ui.Invoke(() => !bar.Visible && !Ui.Field<UltraCheckEditor>(tile, "cbTitle").Checked));
            // Putting the product back in the cart ticks the tile again, and the cart is then
            // cleared so product 4 does not join later runs.
            Ui.Invoke(() => Ui.App.AddProductToCart(4));
            Assert.True(Ui.Invoke(() => Ui.Field<UltraCheckEditor>(tile, "cbTitle").Checked));
            Ui.Invoke(() => Ui.App.ClearCart());
        }

        [Fact]
        public void RejectedPackageIsAnErrorWithTheInstallerResult()
        {
            List<InstallInfo> statuses = this.Run(() => Ui.App.InstallProductsInCart(), 5);
            Assert.Equal(InstallPhase.Error, Last(statuses, 5).Phase);
            Assert.Contains("1620", Last(statuses, 5).Exception.Message);
            Ui.Invoke(() => Ui.App.ClearCart());
        }

        [Fact]
        public void CancelledRightsWarningInstallsNothing()
        {
            SmallProductView tile = this.Tile("toolGroupNew", 2);
            ManualResetEvent closed = new ManualResetEvent(false);
            // The rights warning shows only to a user who is not an administrator: the test runs
            // as one until the warning is up.
            seteuid(65534);
            // The helper thread finds the dialog by the text "administrator rights", restores the
            // effective user id to 0, closes the dialog on the UI thread and signals closed.
            new Thread(() =>
            {
                Form dialog = null;
                Ui.WaitUntil(() => (dialog = Ui.FindDialog("administrator rights")) != null);
                seteuid(0);
                Ui.Invoke(() => dialog.Close());
                closed.Set();
            }).Start();
            List<InstallInfo> statuses = this.Run(() => Ui.App.InstallProductsInCart(), 2);
            // Closing the warning cancels the run: the last phase is InstallCanceled, no download
            // folder is made and the tile is left unticked.
            Assert.True(closed.WaitOne(10000));
            Assert.Equal(InstallPhase.InstallCanceled, Last(statuses, 2).Phase);
            Assert.False(Directory.Exists(downloads));
            Assert.False(Ui.Invoke(() => Ui.Field<UltraCheckEditor>(tile, "cbTitle").Checked));
        }

        [Fact]
        public void ProductPageInstallsItsToolWithProgressOnThePage()
        {
            // Opens product 2's page. The page's install button picks the product itself, so Run
            // is given no ids.
            Ui.Invoke(() => Ui.App.NotifyToolsPageChangeRequest(2, ToolsPageView.ProductPage));
            ProductPage page = Ui.Field<ProductPage>(this.form, "productPage");
            InstallProgressControl bar = Ui.Field<InstallProgressControl>(page, "progressBar");

            List<InstallInfo> statuses = this.Run(() => Ui.Call(page, "btnInstall_Click", null, EventArgs.Empty));
            Assert.Equal(InstallPhase.InstallComplete, Last(statuses, 2).Phase);
            // The page's own bar shows the finished install, the download button stays enabled and
            // the install button is disabled.
            Assert.True(Ui.WaitUntil(() => bar.Visible && bar.MyText == "Install Complete"));
            Assert.True(Ui.Invoke(() => Ui.Field<UltraButton>(page, "btnDownload").Enabled && !Ui.Field<UltraButton>(page, "btnInstall").Enabled));
            // Goes back to the tools view so later tests start from there.
            Ui.App.NotifyToolsPageChangeRequest(0, ToolsPageView.Tools);
        }

        [Fact]
        public void ProductPageOfAnotherToolShowsNoProgressOfTheLast()
        {
            Ui.Invoke(() => Ui.App.NotifyToolsPageChangeRequest(3, ToolsPageView.ProductPage));
            ProductPage page = Ui.Field<ProductPage>(this.form, "productPage");
            InstallProgressControl bar = Ui.Field<InstallProgressControl>(page, "progressBar");
            // Downloads product 3 from its page, leaving its bar at Download Complete.
            this.Run(() => Ui.Call(page, "btnDownload_Click", null, EventArgs.Empty));
            Assert.True(Ui.WaitUntil(() => bar.Visible && bar.MyText == "Download Complete"));

            Ui.Invoke(() => Ui.App.NotifyToolsPageChangeRequest(0, ToolsPageView.Tools));
            // Opening product 4 must reset the page: it shows product 4's name and install size
            // and hides the bar left from product 3.
            Ui.Invoke(() => Ui.App.NotifyToolsPageChangeRequest(4, ToolsPageView.ProductPage));
            Assert.True(Ui.WaitUntil(() => page.Visible && Ui.Field<Label>(page, "lblProductName").Text == "Index Advisor"));
            Assert.True(Ui.Invoke(() => Ui.Field<Label>(page, "lblInstallSize").Visible && !bar.Visible));
            Ui.App.NotifyToolsPageChangeRequest(0, ToolsPageView.Tools);
        }

        [Fact]
        public void HandlerReadsInstallerMessagesIntoTheContext()
        {
            // Builds a message handler over a one-product context without running an install, and
            // counts every callback call.
            InstallSettings settings = new InstallSettings(new[] { new ToolboxProduct(1) });
            InstallContext context = new InstallContext { Settings = settings, ProductId = 1 };
            int calls = 0;
            MsiInstaller installer = new MsiInstaller(context, () => calls++);

            // Sent before the message below that sets a total, this progress message leaves the
            // progress at 0.
            installer.HandleMessage(IntPtr.Zero, 0x0A000000, "1: 2 2: 40 ");
            Assert.Equal(0, settings[1].Progress);
            // After this message, advancing by 50 gives 50 of 200, which is the asserted 25
            // percent.
            installer.HandleMessage(IntPtr.Zero, 0x0A000000, "1: 0 2: 200 3: 0 4: 0 ");
            installer.HandleMessage(IntPtr.Zero, 0x0A000000, "1: 2 2: 50 ");
            Assert.Equal(25, settings[1].Progress);
            // The data message after this one raises the running count by 10, from 50 to 60. That
            // gives 60 of 200, which is 30 percent, and the text becomes "Copying files".
            installer.HandleMessage(IntPtr.Zero, 0x0A000000, "1: 1 2: 10 3: 1 ");
            installer.HandleMessage(IntPtr.Zero, 0x09000000, "File: a.dll,  Directory: /x,  Size: 9");
            Assert.Equal(60, context.MsiProgress);
            Assert.Equal(30, settings[1].Progress);
            Assert.Equal("Copying files", settings[1].ProgressText);
            // Here the progress text becomes what follows the action name and its period.
            installer.HandleMessage(IntPtr.Zero, 0x08000000, "Action 12:00:00: RegisterProduct. Registering product");
            Assert.Equal("Registering product", settings[1].ProgressText);
            // This message's text is stored unchanged in MsiTextInfo.
            installer.HandleMessage(IntPtr.Zero, 0x04000000, "Installing into /x");
            Assert.Equal("Installing into /x", context.MsiTextInfo);
            // Seven messages were handled, and the callback ran once for each.
            Assert.Equal(7, calls);
        }
    }
}
