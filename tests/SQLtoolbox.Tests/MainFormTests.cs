/*
 * Drives the shared main window through its tools, product and updates views from the test thread.
 * Private fields and handlers are reached by reflection, and every read or change of a control
 * goes through Ui.Invoke, Ui.Call or Ui.WaitUntil on the one UI thread. xUnit makes a new instance
 * per test, so the constructor gives each test a fresh empty registry folder. The window, Ui.App
 * and the catalogue server are shared across tests. Tests that switch tabs, open pages, make
 * another MainForm or stop the server restore that state, because later tests expect the tools tab
 * shown and Ui.App.MainForm set to this window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// The jobs of the main window, run through the window as Program starts it.
    /// </summary>
    public class MainFormTests
    {
        private readonly MainForm form;

        public MainFormTests()
        {
            // Runs before Ui.MainForm, so even the call that first creates and shows the window
            // starts on an empty registry.
            Registry.UseNew();
            // Ui.MainForm also sets App.MainForm back to this window, undoing any test that
            // pointed it at another MainForm.
            this.form = Ui.MainForm;
        }

        /// <summary>
        /// The getters only fetch the reference by reflection and can run off the UI thread; reads
        /// of the control's members still go through Ui.Invoke.
        /// </summary>
        private ToolsTab ToolsTab
        {
            get { return Ui.Field<ToolsTab>(this.form, "toolsTab"); }
        }

        private ProductPage Page
        {
            get { return Ui.Field<ProductPage>(this.form, "productPage"); }
        }

        private BadgeTabControl TabControl
        {
            get { return Ui.Field<BadgeTabControl>(this.form, "tabControl"); }
        }

        /// <summary>
        /// The tab is typed object so the same lookup serves both ToolsTab and UpdatesTab: it reads
        /// the named ToolGroupView field of the tab, then that group's private tile list.
        /// </summary>
        private List<SmallProductView> Tiles(object tab, string group)
        {
            return Ui.Field<List<SmallProductView>>(Ui.Field<ToolGroupView>(tab, group), "tiles");
        }

        private SmallProductView Tile(int productId)
        {
            // Looks only in the New and Available groups, so an installed tool is not found there;
            // Single throws if the id is absent or appears in both groups.
            return this.Tiles(this.ToolsTab, "toolGroupNew").Concat(this.Tiles(this.ToolsTab, "toolGroupAvailable")).Single(t => t.ProductId == productId);
        }

        private void ShowTools()
        {
            // Called from the test thread, not through Ui.Invoke; the wait then polls on the UI
            // thread every 50 ms, for up to ten seconds, until the tools tab is visible.
            Ui.App.NotifyToolsPageChangeRequest(0, ToolsPageView.Tools);
            Assert.True(Ui.WaitUntil(() => this.ToolsTab.Visible));
        }

        [Fact]
        public void StartShowsTheToolsTab()
        {
            this.ShowTools();
            // Tab index 0 holds the tools tab, and the product page shares it, so the page must be
            // hidden while the tools view shows.
            Assert.True(Ui.Invoke(() => this.form.Visible && this.TabControl.SelectedIndex == 0 && !this.Page.Visible));
            Assert.Equal("SQLtoolbox", Ui.Invoke(() => this.form.Text));
        }

        [Fact]
        public void SystemTrayStartsHiddenAndTellsOfNewTools()
        {
            // A second window apart from the shared one; LaunchInSystemTray is set before Show, so
            // showing leaves the form hidden and only the tray icon visible.
            MainForm tray = Ui.Invoke(() => new MainForm { LaunchInSystemTray = true });
            Ui.Invoke(() => tray.Show());
            NotifyIcon icon = Ui.Field<NotifyIcon>(tray, "notifyIcon");

            Assert.False(Ui.Invoke(() => tray.Visible));
            Assert.True(icon.Visible);
            // The balloon text arrives after the catalogue loads, so it is polled; the count
            // matches the two New tools, ids 1 and 2.
            Assert.True(Ui.WaitUntil(() => icon.BalloonTipText == "2 new tools"));

            // The handler is called directly on the UI thread in place of a real double click on
            // the icon.
            Ui.Call(tray, "notifyIcon_DoubleClick", icon, EventArgs.Empty);
            Assert.True(Ui.Invoke(() => tray.Visible));
            // Hidden again so the extra window does not stay on screen during later tests.
            Ui.Invoke(() => tray.Hide());
        }

        [Fact]
        public void UnreadableCatalogueShowsAnErrorAndTheWindowStaysUp()
        {
            CatalogueServer.Stop();
            try
            {
                Ui.App.RefreshMetadata();
                // CloseDialog waits for a message box holding that text, closes it and returns its
                // whole text, which must name the metadata file that failed to load.
                string text = Ui.CloseDialog("catalogue could not be read");
                Assert.Contains("/metadata.txt", text);
            }
            finally
            {
                // Restarted in finally so later tests can still load the catalogue; Start returns
                // at once if a listener is already running.
                CatalogueServer.Start();
            }
            Assert.True(Ui.Invoke(() => this.form.Visible));
            // The two New tools from the earlier successful load survive the failed refresh.
            Assert.Equal(2, Ui.App.GetProducts(ProductCategory.New).Count);
        }

        [Fact]
        public void ToolsTabFillsTheGroupsFromTheCatalogue()
        {
            this.ShowTools();
            ToolsTab tab = this.ToolsTab;
            // Assert.Equal compares the sequences in order, so the tiles must follow catalogue id
            // order within each group.
            Assert.Equal(new[] { 1, 2 }, this.Tiles(tab, "toolGroupNew").Select(t => t.ProductId));
            Assert.Equal(new[] { 3, 4, 5, 6 }, this.Tiles(tab, "toolGroupAvailable").Select(t => t.ProductId));

            SmallProductView tile = this.Tile(1);
            Assert.Equal("SQL Formatter", Ui.Invoke(() => Ui.Field<UltraLabel>(tile, "lblProductName").Text));
            Assert.Equal("Formats T-SQL scripts to a house style.", Ui.Invoke(() => Ui.Field<Label>(tile, "lblShortDescription").Text));
            Assert.True(Ui.Invoke(() => Ui.Field<UltraPanel>(tile, "pnlNew").Visible));
            // Tool 3 is in the Available group, so its marker stays hidden, unlike tool 1's.
            Assert.False(Ui.Invoke(() => Ui.Field<UltraPanel>(this.Tile(3), "pnlNew").Visible));
            // Icons load after the tiles, so the image is polled until its first pixel equals that
            // of icons/1.png in the served folder.
            Assert.True(Ui.WaitUntil(() => Ui.FirstPixel(Ui.Field<PictureBox>(tile, "productIcon").Image) == Ui.FirstPixel(System.Drawing.Image.FromFile(Path.Combine(CatalogueServer.Folder, "icons", "1.png")))));

            // With the empty registry no tool is installed, so the Installed group stays hidden.
            Assert.False(Ui.Invoke(() => Ui.Field<ToolGroupView>(tab, "toolGroupInstalled").Visible));
            Assert.True(Ui.Invoke(() => Ui.Field<ToolGroupView>(tab, "toolGroupNew").ButtonsVisible));
            Assert.False(Ui.Invoke(() => Ui.Field<ToolGroupView>(tab, "toolGroupAvailable").ButtonsVisible));
        }

        [Fact]
        public void DisposedTileLeavesTheApplicationsEvents()
        {
            // Made on the UI thread and disposed without ever being placed in a tab.
            SmallProductView tile = Ui.Invoke(() => new SmallProductView { ProductId = 3 });
            Ui.Invoke(() => tile.Dispose());
            foreach (string name in new[] { "OnCartChanged", "OnInstallStatusChanged", "OnInstallCompleted" })
            {
                Delegate handlers = (Delegate)typeof(SQLtoolboxApplication).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ui.App);
                // Passes only when no subscriber of each event targets the disposed tile, so
                // Dispose must remove the tile from all three events.
                Assert.DoesNotContain(handlers.GetInvocationList(), handler => handler.Target == tile);
            }
        }

        [Fact]
        public void TickingATilePutsTheToolInTheCart()
        {
            this.ShowTools();
            SmallProductView tile = this.Tile(3);
            UltraCheckEditor box = Ui.Field<UltraCheckEditor>(tile, "cbTitle");
            List<ProductCartStateChangeArgs> changes = new List<ProductCartStateChangeArgs>();
            EventHandler<ProductCartStateChangeArgs> record = (sender, e) => changes.Add(e);
            // Subscribed for this test only and removed in finally, so later cart changes do not
            // append to a dead list.
            Ui.App.OnCartChanged += record;
            try
            {
                // Ticking the box alone must put tool 3 in the cart and raise OnCartChanged with
                // InCart true.
                Ui.Invoke(() => box.Checked = true);
                Assert.Equal("Selected", Ui.Invoke(() => box.Text));
                Assert.Equal(System.Drawing.Color.FromArgb(134, 173, 209), Ui.Invoke(() => Ui.Field<Panel>(tile, "panel1").BackColor));

                // Removing through the application must untick the tile, so the tile follows the
                // cart in both directions.
                Ui.Invoke(() => Ui.App.RemoveProductFromCart(3));
                Assert.False(Ui.Invoke(() => box.Checked));
                Assert.Equal("Check to download.", Ui.Invoke(() => box.Text));
                // Exactly two events, add then remove, both for tool 3.
                Assert.Equal(new[] { true, false }, changes.Select(c => c.InCart));
                Assert.All(changes, c => Assert.Equal(3, c.ProductId));
            }
            finally
            {
                Ui.App.OnCartChanged -= record;
            }
        }

        [Fact]
        public void ProductPageShowsTheToolAndGoesBackToTools()
        {
            this.ShowTools();
            // Opens tool 1's product page through the tile's name link handler.
            Ui.Call(this.Tile(1), "linkLabel1_LinkClicked", null, null);
            ProductPage page = this.Page;
            Assert.True(Ui.Invoke(() => page.Visible && !this.ToolsTab.Visible));
            Assert.Equal("SQL Formatter", Ui.Invoke(() => Ui.Field<Label>(page, "lblProductName").Text));
            Assert.Equal("Version: 1.2.0.0", Ui.Invoke(() => Ui.Field<Label>(page, "lblVersion").Text));
            // The expected date is built with ToShortDateString, so the check holds under any
            // current culture.
            Assert.Equal("Release Date: " + new DateTime(2009, 3, 15).ToShortDateString(), Ui.Invoke(() => Ui.Field<Label>(page, "lblReleased").Text));
            Assert.StartsWith("Install Size: 2", Ui.Invoke(() => Ui.Field<Label>(page, "lblInstallSize").Text));
            // Tool 1 has no video link; tool 2 has one, as the next test shows.
            Assert.False(Ui.Invoke(() => Ui.Field<UltraButton>(page, "pnlVideo").Visible));

            Control[] description = Ui.Invoke(() => Ui.Field<FlowLayoutPanel>(page, "flowLayoutPanel1").Controls.Cast<Control>().ToArray());
            string[] texts = description.OfType<Label>().Select(l => l.Text).ToArray();
            Assert.Contains("+ Configurable indents", texts);
            Assert.Contains("+ SQL Server Management Studio 2005 or later", texts);
            Assert.Single(description.OfType<ProductPageMailto>());
            Assert.True(Ui.Invoke(() => description.OfType<ProductPageDocLink>().Single().Visible));

            UltraButton[] thumbnails = Ui.Field<UltraButton[]>(page, "screenshotPanels");
            Assert.True(Ui.Invoke(() => thumbnails.All(t => t.Visible)));
            // Screenshots load later, so the second thumbnail is polled until its background image
            // is 800 pixels wide.
            Assert.True(Ui.WaitUntil(() => thumbnails[1].Appearance.ImageBackground.Width == 800));
            Ui.Call(page, "screenshotPanel2_Click", null, null);
            // Clicking the second thumbnail moves the current-screenshot indicator to 16 pixels
            // right of that thumbnail's left edge.
            Assert.Equal(Ui.Invoke(() => thumbnails[1].Left + 16), Ui.Invoke(() => Ui.Field<PictureBox>(page, "currentScreenshotIndicator").Left));
            Assert.NotNull(Ui.Invoke(() => Ui.Field<UltraButton>(page, "mainscreenshot").Appearance.Image));

            // Posted rather than invoked: the handler opens a popup, and Invoke would not return
            // until the handler did.
            Ui.PostCall(page, "mainscreenshot_Click", null, null);
            Form popup = null;
            // The popup is picked out as the open form with no border and a background image; the
            // assignment inside the lambda keeps it for the lines below.
            Assert.True(Ui.WaitUntil(() => (popup = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.FormBorderStyle == FormBorderStyle.None && f.BackgroundImage != null)) != null));
            Assert.Equal(new System.Drawing.Size(800, 600), Ui.Invoke(() => popup.Size));
            // Raises Click by calling the protected Control.OnClick on the UI thread; the popup
            // must then hide.
            Ui.Invoke(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, new object[] { EventArgs.Empty }));
            Assert.True(Ui.WaitUntil(() => !popup.Visible));

            // The text starts with a space.
            Assert.Equal(" Back to Tools", Ui.Invoke(() => Ui.Field<UltraLabel>(page, "linkBack").Text));
            Ui.Call(page, "linkBack_Click", null, null);
            // Going back restores the tools tab on tab 0.
            Assert.True(Ui.Invoke(() => !page.Visible && this.ToolsTab.Visible && this.TabControl.SelectedIndex == 0));
        }

        [Fact]
        public void ProductPageOpenedFromUpdatesGoesBackToUpdates()
        {
            this.ShowTools();
            // Selecting the Updates tab first makes that the place the product page returns to.
            Ui.Invoke(() => this.TabControl.SelectedIndex = 1);
            Ui.Invoke(() => Ui.App.NotifyToolsPageChangeRequest(2, ToolsPageView.ProductPage));
            ProductPage page = this.Page;
            // The product page lives on tab 0, so opening it switches away from Updates.
            Assert.True(Ui.Invoke(() => page.Visible && this.TabControl.SelectedIndex == 0));
            Assert.Equal(" Back to Updates", Ui.Invoke(() => Ui.Field<UltraLabel>(page, "linkBack").Text));
            Assert.True(Ui.Invoke(() => Ui.Field<UltraButton>(page, "pnlVideo").Visible));

            Ui.Call(page, "linkBack_Click", null, null);
            Assert.True(Ui.Invoke(() => !page.Visible && this.TabControl.SelectedIndex == 1));
            // Restores the tools view for later tests.
            this.ShowTools();
        }

        [Fact]
        public void UpdatesTabSaysThereAreNoUpdates()
        {
            ToolGroupView group = Ui.Field<ToolGroupView>(Ui.Field<UpdatesTab>(this.form, "updatesTab"), "toolGroupUpdates");
            Ui.Invoke(() => this.TabControl.SelectedIndex = 1);
            // The group heading is filled after the tab is selected, so it is polled.
            Assert.True(Ui.WaitUntil(() => group.Text == "0 product updates available"));
            Assert.Equal("No updates available", Ui.Invoke(() => group.EmptyText));
            // With no updates the tab page's Tag is null;
            // WindowShowsInstalledToolsAndCountsUpdates sees 1 there.
            Assert.Null(Ui.Invoke(() => this.TabControl.TabPages[1].Tag));
            this.ShowTools();
        }

        [Fact]
        public void ToolTickedBeforeTheUpdatesTabShowsIsTickedThere()
        {
            // These two writes record tool 6 as installed at an older version than the
            // catalogue's. One adds an uninstall entry with its display name, the other its
            // version under the user's product key.
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE, @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Melretro Script Packager", "DisplayName", "Melretro Script Packager");
            RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, @"Software\Melretro\SQLtoolbox\Products", "6", "0.9.0.0");
            // A new window rather than the shared one, so its first refresh already sees tool 6
            // installed.
            MainForm fresh = Ui.Invoke(() => new MainForm());
            try
            {
                Ui.Invoke(() => fresh.Show());
                SmallProductView tile = null;
                Assert.True(Ui.WaitUntil(() => (tile = this.Tiles(Ui.Field<ToolsTab>(fresh, "toolsTab"), "toolGroupInstalled").SingleOrDefault(t => t.ProductId == 6)) != null));
                // The window's own refresh fills the hidden Updates tab; tick only once it has.
                Assert.True(Ui.WaitUntil(() => this.Tiles(Ui.Field<UpdatesTab>(fresh, "updatesTab"), "toolGroupUpdates").Count == 1));
                // Ticked only after the Updates tab holds its tile, so that tile exists when the
                // cart changes.
                Ui.Invoke(() => Ui.Field<UltraCheckEditor>(tile, "cbTitle").Checked = true);

                Ui.Invoke(() => Ui.Field<BadgeTabControl>(fresh, "tabControl").SelectedIndex = 1);
                UltraCheckEditor box = null;
                // SingleOrDefault returns null until the tile appears and throws if there were
                // more than one.
                Assert.True(Ui.WaitUntil(() => (box = this.Tiles(Ui.Field<UpdatesTab>(fresh, "updatesTab"), "toolGroupUpdates").Select(t => Ui.Field<UltraCheckEditor>(t, "cbTitle")).SingleOrDefault()) != null));
                Assert.True(Ui.Invoke(() => box.Checked));
                Assert.Equal("Selected", Ui.Invoke(() => box.Text));
            }
            finally
            {
                // Cleanup runs in this order: empty the cart, hide the extra window, point the
                // application back at the shared window, swap in an empty registry, and refresh so
                // the shared window drops tool 6.
                Ui.Invoke(() => Ui.App.ClearCart());
                Ui.Invoke(() => fresh.Hide());
                Ui.App.MainForm = this.form;
                Registry.UseNew();
                Ui.App.RefreshMetadata();
            }
        }

        [Fact]
        public void LinksHandTheirUrlToTheSystem()
        {
            this.ShowTools();
            // Tool 2's page is used here because it has a video link.
            Ui.Invoke(() => Ui.App.NotifyToolsPageChangeRequest(2, ToolsPageView.ProductPage));
            ProductPage page = this.Page;

            // Each link handler is posted because opening its URL fails here and shows a message
            // box, which is then closed by matching the URL it names.
            Ui.PostCall(page, "btnPurchase_Click", null, null);
            Assert.Contains("Failed to open " + Ui.App.PurchaseURL, Ui.CloseDialog("purchase.html"));
            Ui.PostCall(page, "pnlVideo_Click", null, null);
            // Video and documentation URLs point at the local catalogue server.
            Ui.CloseDialog(CatalogueServer.Prefix + "videos/");

            Control[] description = Ui.Invoke(() => Ui.Field<FlowLayoutPanel>(page, "flowLayoutPanel1").Controls.Cast<Control>().ToArray());
            Ui.PostCall(description.OfType<ProductPageDocLink>().Single(), "label1_Click", null, null);
            Ui.CloseDialog(CatalogueServer.Prefix + "docs/");
            Ui.PostCall(description.OfType<ProductPageMailto>().Single(), "label1_Click", null, null);
            Ui.CloseDialog("You may need to install an email client.");
            this.ShowTools();
        }

        [Fact]
        public void UnhandledExceptionIsShownAndLogged()
        {
            Type program = typeof(MainForm).Assembly.GetType("Melretro.SQLtoolbox.DesktopClient.Program");
            MethodInfo handler = program.GetMethod("ApplicationThreadException", BindingFlags.NonPublic | BindingFlags.Static);
            // A unique message, so log lines from earlier runs cannot satisfy the log check.
            string message = "test failure " + Guid.NewGuid();
            Exception ex = new InvalidOperationException(message);

            // Posted because the handler shows a modal message box; the handler is static, so the
            // invoke target is null and the first argument is a null sender.
            Ui.Post(() => handler.Invoke(null, new object[] { null, new System.Threading.ThreadExceptionEventArgs(ex) }));
            Assert.Contains(message, Ui.CloseDialog("An unexpected error occurred"));
            // Polled for up to ten seconds; the log must hold both the FATAL entry from Program
            // and this test's message.
            Assert.True(Ui.WaitUntil(() => ReadLog().Contains("FATAL Program") && ReadLog().Contains(message)));
        }

        /// <summary>
        /// The log file Program opens in the current folder.
        /// </summary>
        private static string ReadLog()
        {
            // FileShare.ReadWrite lets the read open the file while the application still has the
            // log open for writing.
            using (StreamReader reader = new StreamReader(new FileStream("SQLtoolbox.tx1", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
