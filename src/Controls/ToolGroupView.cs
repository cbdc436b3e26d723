/*
 * Lays out one tile per product in a grid below a title, reusing tiles across calls by product ID,
 * and drives the install and download buttons from the application's state. The constructor
 * subscribes to the application's install status and completion events. Both events go through
 * InvokeUpdate, which hands UpdateControls to the UI thread or drops it while no handle exists.
 * Each SetProducts call rebuilds the ordered tile list: it adds new tiles, moves the kept ones and
 * detaches those no longer listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melretro.SQLtoolbox.DesktopClient.Controls
{
    /// <summary>
    /// A titled group of product tiles in rows of three (of two at other than 96 DPI), with
    /// buttons that install or download the products in the cart.
    /// </summary>
    public class ToolGroupView : BaseUserControl
    {
        #region Fields

        /// <summary>
        /// Tiles start below the title and below the buttons, which end at y 32.
        /// </summary>
        private const int TileLeft = 8;
        private const int TileTop = 40;
        /// <summary>
        /// Horizontal pitch of a tile column; the row pitch depends on DPI and is picked in
        /// SetProducts.
        /// </summary>
        private const int TileColumnWidth = 289;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblEmpty;
        private Infragistics.Win.Misc.UltraButton btnInstall;
        private Infragistics.Win.Misc.UltraButton btnDownload;

        /// <summary>
        /// The tiles shown, in display order.
        /// </summary>
        private List<SmallProductView> tiles = new List<SmallProductView>();

        #endregion

        #region Construction

        public ToolGroupView()
        {
            InitializeComponent();
            // Status changes and completion share one handler, since both only need the buttons'
            // enabled state recomputed.
            app.OnInstallStatusChanged += new EventHandler<InstallInfo>(Application_OnInstallStatusChanged);
            app.OnInstallCompleted += new EventHandler<InstallInfo>(Application_OnInstallStatusChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Title of the group.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return this.lblTitle.Text; }
            set { this.lblTitle.Text = value; }
        }

        /// <summary>
        /// Text shown when the group has no tiles.
        /// </summary>
        public string EmptyText
        {
            get { return this.lblEmpty.Text; }
            set
            {
                this.lblEmpty.Text = value;
                // Visibility is recomputed here as well, so setting the text while tiles are shown
                // does not put it over them.
                this.lblEmpty.Visible = this.tiles.Count == 0;
            }
        }

        /// <summary>
        /// Shows the install and download buttons.
        /// </summary>
        public bool ButtonsVisible
        {
            get { return this.btnInstall.Visible; }
            set
            {
                this.btnInstall.Visible = value;
                this.btnDownload.Visible = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows a tile for each product, in the list's order. The tile of a product already shown
        /// is kept, so its progress and tick survive.
        /// </summary>
        public void SetProducts(List<ToolboxProduct> products)
        {
            // Exactly 96 DPI gives rows of three, 90px apart, and any other DPI rows of two, 120px
            // apart, as ToolsTab and UpdatesTab size the group.
            float dpiX;
            using (System.Drawing.Graphics g = this.CreateGraphics())
            {
                dpiX = g.DpiX;
            }
            // The DPI is compared with exactly 96, so any other setting, 120 DPI included, falls
            // to two columns.
            int columns = dpiX == 96 ? 3 : 2;
            int rowHeight = dpiX == 96 ? 90 : 120;

            List<SmallProductView> shown = new List<SmallProductView>();
            foreach (ToolboxProduct product in products)
            {
                // Searches the tiles from the previous call, so a product kept from that call
                // keeps the same control.
                SmallProductView tile = this.tiles.Find(t => t.ProductId == product.ID);
                if (tile == null)
                {
                    tile = new SmallProductView();
                    tile.ProductId = product.ID;
                    this.Controls.Add(tile);
                }
                else
                {
                    // A kept tile is repainted at once instead of being rebuilt.
                    tile.Refresh();
                }
                // A tile's slot is the count placed so far. The fifth tile (count 4) with three
                // columns goes to column 1, row 1, at (297, 130); with two columns it goes to
                // column 0, row 2, at (8, 280).
                tile.Location = new System.Drawing.Point(
                    TileLeft + (shown.Count % columns) * TileColumnWidth,
                    TileTop + (shown.Count / columns) * rowHeight);
                shown.Add(tile);
            }

            // A removed tile is not disposed: it still takes the application's events, which may
            // come from another thread at any moment and are invoked on its handle.
            foreach (SmallProductView tile in this.tiles)
            {
                if (!shown.Contains(tile))
                {
                    // Removing the tile from Controls takes it off screen; its reference is
                    // dropped when tiles is replaced below.
                    this.Controls.Remove(tile);
                }
            }
            // The new list is in display order and is the set the next call reuses tiles from.
            this.tiles = shown;
            this.lblEmpty.Visible = this.tiles.Count == 0;
        }

        #endregion

        #region Event handlers

        private void btnInstall_Click(object sender, EventArgs e)
        {
            this.app.InstallProductsInCart();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            this.app.DownloadProductsInCart();
        }

        private void Application_OnInstallStatusChanged(object sender, InstallInfo e)
        {
            // The event may arrive on any thread; InvokeUpdate then posts UpdateControls to the UI
            // thread with BeginInvoke.
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        /// <summary>
        /// The buttons are disabled while a download or install runs.
        /// </summary>
        protected override void UpdateControls()
        {
            // Both buttons start work on the cart, so either running job disables both; while a
            // download runs, enabled is false and the "disabled" appearance is applied.
            bool enabled = !this.app.Installing && !this.app.Downloading;
            foreach (Infragistics.Win.Misc.UltraButton button in new Infragistics.Win.Misc.UltraButton[] { this.btnInstall, this.btnDownload })
            {
                button.Enabled = enabled;
                // Appearances are looked up by the keys given in InitializeComponent; each button
                // holds its own "normal" and "disabled" pair.
                button.Appearance = enabled ? button.Appearances["normal"] : button.Appearances["disabled"];
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance("normal", 1);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance("disabled", 2);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance("normal", 3);
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance("disabled", 4);
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblEmpty = new System.Windows.Forms.Label();
            this.btnInstall = new Infragistics.Win.Misc.UltraButton();
            this.btnDownload = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(6, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // lblEmpty
            // 
            this.lblEmpty.AutoSize = true;
            this.lblEmpty.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic);
            this.lblEmpty.ForeColor = System.Drawing.Color.Gray;
            this.lblEmpty.Location = new System.Drawing.Point(8, 44);
            this.lblEmpty.Name = "lblEmpty";
            this.lblEmpty.TabIndex = 1;
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.ForeColor = System.Drawing.Color.White;
            appearance1.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button;
            appearance1.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.Appearance = appearance1;
            appearance2.ForeColor = System.Drawing.Color.White;
            appearance2.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button;
            appearance2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            appearance3.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_disabled;
            appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.Appearances.Add(appearance2);
            this.btnInstall.Appearances.Add(appearance3);
            this.btnInstall.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.btnInstall.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            appearance4.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_hover;
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.HotTrackAppearance = appearance4;
            this.btnInstall.Location = new System.Drawing.Point(625, 6);
            this.btnInstall.Name = "btnInstall";
            appearance5.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_pressed;
            appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.PressedAppearance = appearance5;
            this.btnInstall.ShowFocusRect = false;
            this.btnInstall.ShowOutline = false;
            this.btnInstall.Size = new System.Drawing.Size(115, 26);
            this.btnInstall.TabIndex = 2;
            this.btnInstall.Text = "install";
            this.btnInstall.UseAppStyling = false;
            this.btnInstall.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btnInstall.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.ForeColor = System.Drawing.Color.White;
            appearance6.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_blue;
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.Appearance = appearance6;
            appearance7.ForeColor = System.Drawing.Color.White;
            appearance7.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_blue;
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            appearance8.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_disabled;
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.Appearances.Add(appearance7);
            this.btnDownload.Appearances.Add(appearance8);
            this.btnDownload.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.btnDownload.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            appearance9.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_hover_blue;
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.HotTrackAppearance = appearance9;
            this.btnDownload.Location = new System.Drawing.Point(746, 6);
            this.btnDownload.Name = "btnDownload";
            appearance10.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_pressed_blue;
            appearance10.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.PressedAppearance = appearance10;
            this.btnDownload.ShowFocusRect = false;
            this.btnDownload.ShowOutline = false;
            this.btnDownload.Size = new System.Drawing.Size(115, 26);
            this.btnDownload.TabIndex = 3;
            this.btnDownload.Text = "download only";
            this.btnDownload.UseAppStyling = false;
            this.btnDownload.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btnDownload.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // ToolGroupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.lblEmpty);
            this.Controls.Add(this.lblTitle);
            this.Name = "ToolGroupView";
            this.Size = new System.Drawing.Size(870, 140);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
