/*
 * Hosts the tab control and the tray icon, and registers itself as the application's main form. It
 * reacts to application events by switching pages, updating the Updates badge and showing tray
 * balloons. Those events may arrive on other threads, so each handler marshals onto the window
 * thread with BeginInvoke before touching controls. The metadata refresh starts once, on a
 * background thread, either from Load or, when starting in the tray, from the first SetVisibleCore
 * after the handle is created.
 */
using System;
using System.Windows.Forms;
using Melretro.SQLtoolbox.DesktopClient.Helper;
using Melretro.SQLtoolbox.DesktopClient.Tabs;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// The main window: the Tools tab (tool groups and product page) and the Updates tab, and the
    /// tray icon that tells of new tools and updates.
    /// </summary>
    public class MainForm : Form
    {
        #region Fields

        /// <summary>
        /// Position of tabUpdates in tabControl; used for the badge and to tell which tab a product
        /// page was opened from.
        /// </summary>
        private const int UpdatesTabIndex = 1;

        private System.ComponentModel.IContainer components;
        private BadgeTabControl tabControl;
        private System.Windows.Forms.TabPage tabTools;
        private System.Windows.Forms.TabPage tabUpdates;
        private ToolsTab toolsTab;
        private ProductPage productPage;
        private UpdatesTab updatesTab;
        private System.Windows.Forms.NotifyIcon notifyIcon;

        private SQLtoolboxApplication app = SQLtoolboxApplication.Instance;
        /// <summary>
        /// Set on the first call to StartMetadataRefresh so that the tray path and Load cannot
        /// start the refresh twice.
        /// </summary>
        private bool metadataRefreshStarted;

        #endregion

        #region Construction

        public MainForm()
        {
            InitializeComponent();
            // Set before anything else runs, so that helpers such as WebBrowserHelper have an
            // owner for their error dialogs.
            app.MainForm = this;
            app.OnToolsPageChangeRequested += new EventHandler<ToolsPageChangedEventArgs>(Application_OnToolsPageChangeRequested);
            // A refreshed catalogue and a local install change can both alter the out-of-date
            // count, so they share the badge handler.
            app.OnMetadataRefreshed += new EventHandler(Application_OnInstalledStateChanged);
            app.OnLocalInstalledStateChanged += new EventHandler(Application_OnInstalledStateChanged);
            app.OnNotificationRequested += new EventHandler<NotificationEventArgs>(Application_OnNotificationRequested);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Starts with the window hidden and only the tray icon shown.
        /// </summary>
        public bool LaunchInSystemTray { get; set; }

        #endregion

        #region Event handlers

        protected override void SetVisibleCore(bool value)
        {
            // Applies only to the first show request in tray mode; once the handle exists, later
            // calls such as Show from the tray icon pass through unchanged.
            if (value && this.LaunchInSystemTray && !this.IsHandleCreated)
            {
                // The window is made but stays hidden until the tray icon is double-clicked.
                this.CreateHandle();
                // Creating the handle first lets events from the refresh be posted to this window
                // with BeginInvoke while it stays hidden.
                this.StartMetadataRefresh();
                value = false;
            }
            base.SetVisibleCore(value);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            this.StartMetadataRefresh();
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            // Restores the window if it was minimized, then brings it to the front.
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        private void Application_OnToolsPageChangeRequested(object sender, ToolsPageChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Re-posts the same call with its arguments to the window thread and returns, so
                // the code below runs only on that thread.
                this.BeginInvoke(new EventHandler<ToolsPageChangedEventArgs>(Application_OnToolsPageChangeRequested), sender, e);
                return;
            }

            if (e.ViewToShow == ToolsPageView.ProductPage)
            {
                // Read before the selected tab changes below, so the back link returns to the
                // Updates tab when the page was opened from there.
                this.productPage.BackView = this.tabControl.SelectedIndex == UpdatesTabIndex ? ToolsPageView.Updates : ToolsPageView.Tools;
                this.productPage.ProductId = e.ProductId;
                this.toolsTab.Visible = false;
                // The page is hidden and then shown so that its visibility changes even when it
                // was already on screen.
                this.productPage.Visible = false;
                this.productPage.Visible = true;
                this.tabControl.SelectedTab = this.tabTools;
            }
            else
            {
                this.productPage.Visible = false;
                this.toolsTab.Visible = true;
                this.tabControl.SelectedTab = e.ViewToShow == ToolsPageView.Updates ? this.tabUpdates : this.tabTools;
            }
        }

        /// <summary>
        /// The Updates tab's badge counts the installed products that are out of date.
        /// </summary>
        private void Application_OnInstalledStateChanged(object sender, EventArgs e)
        {
            // The count is taken on the calling thread; only the badge update is marshaled.
            int updates = this.app.GetProducts(ProductInstalledState.InstalledOutOfDate).Count;
            this.InvokeOnWindow(() => this.tabControl.SetBadgeNumber(UpdatesTabIndex, updates));
        }

        private void Application_OnNotificationRequested(object sender, NotificationEventArgs e)
        {
            string text;
            if (e.NotificationType == ProductNotificationType.NewProducts)
            {
                // With three products in the New category, the balloon reads "3 new tools".
                text = String.Format("{0} new tools", this.app.GetProducts(ProductCategory.New).Count);
            }
            else
            {
                text = String.Format("{0} updates available", this.app.GetProducts(ProductInstalledState.InstalledOutOfDate).Count);
            }
            this.InvokeOnWindow(() =>
            {
                this.notifyIcon.BalloonTipText = text;
                // The timeout is in milliseconds.
                this.notifyIcon.ShowBalloonTip(5000);
            });
        }

        #endregion

        #region Private methods

        private void StartMetadataRefresh()
        {
            if (this.metadataRefreshStarted)
            {
                return;
            }
            this.metadataRefreshStarted = true;
            ThreadHelper.StartBackground("@MetadataRefresh", new System.Threading.ThreadStart(this.app.RefreshMetadata));
        }

        /// <summary>
        /// Runs the action on the window's thread.
        /// </summary>
        private void InvokeOnWindow(MethodInvoker action)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new Melretro.SQLtoolbox.DesktopClient.BadgeTabControl(this.components);
            this.tabTools = new System.Windows.Forms.TabPage();
            this.tabUpdates = new System.Windows.Forms.TabPage();
            this.toolsTab = new Melretro.SQLtoolbox.DesktopClient.Tabs.ToolsTab();
            this.productPage = new Melretro.SQLtoolbox.DesktopClient.Tabs.ProductPage();
            this.updatesTab = new Melretro.SQLtoolbox.DesktopClient.Tabs.UpdatesTab();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.tabControl.SuspendLayout();
            this.tabTools.SuspendLayout();
            this.tabUpdates.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabTools);
            this.tabControl.Controls.Add(this.tabUpdates);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(924, 681);
            this.tabControl.TabIndex = 0;
            // 
            // tabTools
            // 
            this.tabTools.BackColor = System.Drawing.Color.White;
            this.tabTools.Controls.Add(this.productPage);
            this.tabTools.Controls.Add(this.toolsTab);
            this.tabTools.Name = "tabTools";
            this.tabTools.Text = "Tools";
            // 
            // tabUpdates
            // 
            this.tabUpdates.BackColor = System.Drawing.Color.White;
            this.tabUpdates.Controls.Add(this.updatesTab);
            this.tabUpdates.Name = "tabUpdates";
            this.tabUpdates.Text = "Updates";
            // 
            // toolsTab
            // 
            this.toolsTab.BackColor = System.Drawing.Color.White;
            this.toolsTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolsTab.Name = "toolsTab";
            this.toolsTab.TabIndex = 0;
            // 
            // productPage
            // 
            this.productPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.productPage.Name = "productPage";
            this.productPage.TabIndex = 1;
            this.productPage.Visible = false;
            // 
            // updatesTab
            // 
            this.updatesTab.BackColor = System.Drawing.Color.White;
            this.updatesTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updatesTab.Name = "updatesTab";
            this.updatesTab.TabIndex = 0;
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipTitle = "SQLtoolbox";
            this.notifyIcon.Icon = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.toolbox;
            this.notifyIcon.Text = "SQLtoolbox";
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(924, 681);
            this.Controls.Add(this.tabControl);
            this.Icon = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.SQLtoolboxIcon;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SQLtoolbox";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabTools.ResumeLayout(false);
            this.tabUpdates.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
