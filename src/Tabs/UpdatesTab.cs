/*
 * Shows installed products whose state is InstalledOutOfDate in one group, rebuilding it through
 * InvokeUpdate with UpdateControls on the app's metadata, install-completed and installed-state
 * events and on visibility changes. Unlike the tools tab it never hides the group, so an empty
 * list shows the "No updates available" text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Melretro.SQLtoolbox.DesktopClient.Controls;
using System.Drawing;

namespace Melretro.SQLtoolbox.DesktopClient.Tabs
{
    public class UpdatesTab : BaseTab
    {
        private System.ComponentModel.IContainer components;
        private ToolGroupView toolGroupUpdates;

        public UpdatesTab()
        {
            InitializeComponent();
            app.OnMetadataRefreshed += new EventHandler(SQLtoolbox_OnMetadataRefreshed);
            app.OnInstallCompleted += new EventHandler<InstallInfo>(SQLtoolbox_OnInstallCompleted);
            app.OnLocalInstalledStateChanged += new EventHandler(SQLtoolbox_OnLocalInstalledStateChanged);
        }

        void SQLtoolbox_OnMetadataRefreshed(object sender, EventArgs e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        void SQLtoolbox_OnInstallCompleted(object sender, InstallInfo e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        /// <summary>
        /// Runs on both showing and hiding, with no check of app.Installing or app.Downloading.
        /// </summary>
        private void UpdatesTab_VisibleChanged(object sender, EventArgs e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        void SQLtoolbox_OnLocalInstalledStateChanged(object sender, EventArgs e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        private void UpdatesTab_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Selects products by installed state rather than by category, then sets the count title
        /// and the empty text from that one list.
        /// </summary>
        protected override void UpdateControls()
        {
            List<ToolboxProduct> outdatedProducts = app.GetProducts(ProductInstalledState.InstalledOutOfDate);
            toolGroupUpdates.SetProducts(outdatedProducts);            
            toolGroupUpdates.Text = string.Format("{0} product updates available", outdatedProducts.Count);
            toolGroupUpdates.EmptyText = outdatedProducts.Count > 0 ? string.Empty : "No updates available";

            float dpiX = 96;
            using (Graphics g = this.CreateGraphics())
            {
                dpiX = g.DpiX;
            }
            // Width grows by 160 px only above 96 DPI, while any DPI other than 96 reduces the
            // grid to 2 columns.
            int widthOffset = 0;
            if (dpiX > 96)
            {                
                widthOffset = 160;
            }
            // As in ToolsTab, exactly 96 DPI gives 3 columns and any other DPI gives 2.
            double columnCount = dpiX == 96 ? 3 : 2;
            int heightOffset = dpiX == 96 ? 90 : 120;
            int initialHeight = dpiX == 96 ? 140 : 160;

            // Example: 4 updates is ceil(4/3)=2 rows, so 140+90=230px at 96 DPI.
            int rows = (int)Math.Ceiling(outdatedProducts.Count / columnCount);            
            // Zero updates give 0 rows, which the general formula would turn into initialHeight
            // minus heightOffset (50 px at 96 DPI); this branch keeps the visible, empty group at
            // initialHeight instead.
            if (outdatedProducts.Count == 0)
            {
                toolGroupUpdates.Height = initialHeight;
            }
            else
            {
                toolGroupUpdates.Height = initialHeight + (rows - 1) * heightOffset;
            }
            // Same 870 px base width as the groups on the tools tab.
            toolGroupUpdates.Width = 870 + widthOffset;
        }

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
            this.toolGroupUpdates = new Melretro.SQLtoolbox.DesktopClient.Controls.ToolGroupView();
            this.SuspendLayout();
            // 
            // toolGroupUpdates
            // 
            this.toolGroupUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolGroupUpdates.AutoSize = true;
            this.toolGroupUpdates.ButtonsVisible = true;
            this.toolGroupUpdates.EmptyText = "";
            this.toolGroupUpdates.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));            
            this.toolGroupUpdates.Location = new System.Drawing.Point(3, 3);
            this.toolGroupUpdates.Name = "toolGroupUpdates";
            this.toolGroupUpdates.Size = new System.Drawing.Size(886, 324);
            this.toolGroupUpdates.TabIndex = 1;
            this.toolGroupUpdates.Text = "<N> updates available";
            // 
            // UpdatesTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.toolGroupUpdates);
            this.Name = "UpdatesTab";
            this.Size = new System.Drawing.Size(900, 615);
            this.Load += new System.EventHandler(this.UpdatesTab_Load);
            this.VisibleChanged += new System.EventHandler(this.UpdatesTab_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
