/*
 * Shows the product catalogue as three stacked groups (new, available and installed) and rebuilds
 * them when the tab loads, on the app's metadata, install-completed and installed-state events,
 * and when the tab becomes visible while nothing is installing or downloading. Every one of these
 * paths calls InvokeUpdate with UpdateControls. UpdateControls refills each group from
 * app.GetProducts, hides the empty ones, sizes each group by a DPI-dependent grid and stacks the
 * visible ones from the top with 3 px gaps. Only the first visible group in toolGroups order shows
 * the group buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Melretro.SQLtoolbox.DesktopClient.Controls;
using System.ComponentModel;
using System.Drawing;

namespace Melretro.SQLtoolbox.DesktopClient.Tabs
{
    public class ToolsTab : BaseTab
    {
        /// <summary>
        /// Fixed order New, Available, Installed; UpdateControls gives the group buttons to the
        /// first visible entry in this order.
        /// </summary>
        private ToolGroupView[] toolGroups;
        private System.ComponentModel.IContainer components;
        private ToolGroupView toolGroupNew;
        private ToolGroupView toolGroupAvailable;
        private ToolGroupView toolGroupInstalled;

        public ToolsTab()
        {
            InitializeComponent();
            app.OnMetadataRefreshed += new EventHandler(SQLtoolbox_OnMetadataRefreshed);
            app.OnInstallCompleted += new EventHandler<InstallInfo>(SQLtoolbox_OnInstallCompleted);
            app.OnLocalInstalledStateChanged += new EventHandler(SQLtoolbox_OnLocalInstalledStateChanged);

            // Built after InitializeComponent because the three fields are still null before it
            // runs.
            toolGroups = new ToolGroupView[] { toolGroupNew, toolGroupAvailable, toolGroupInstalled };
        }

        private void ToolsTab_Load(object sender, EventArgs e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        void SQLtoolbox_OnMetadataRefreshed(object sender, EventArgs e)
        {            
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        void SQLtoolbox_OnInstallCompleted(object sender, InstallInfo e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        void SQLtoolbox_OnLocalInstalledStateChanged(object sender, EventArgs e)
        {
            InvokeUpdate(new MethodInvoker(UpdateControls));
        }

        /// <summary>
        /// Refreshes only on becoming visible, not on hiding, and skips the refresh while app
        /// reports an install or download in progress.
        /// </summary>
        private void ToolsTab_VisibleChanged(object sender, EventArgs e)
        {
            // update after we become available if we might not have gotten update messages while we were hidden               
            if (this.Visible && !app.Installing && !app.Downloading)
            {
                InvokeUpdate(new MethodInvoker(UpdateControls));
            }
        }
       
        protected override void UpdateControls()
        {
            List<ToolboxProduct> newProducts = app.GetProducts(ProductCategory.New);
            List<ToolboxProduct> availableProducts = app.GetProducts(ProductCategory.Available);
            List<ToolboxProduct> installedProducts = app.GetProducts(ProductCategory.Installed);

            toolGroupNew.Text = string.Format("{0} new tools from Melretro", newProducts.Count);
            toolGroupNew.SetProducts(newProducts);
            toolGroupAvailable.SetProducts(availableProducts);
            toolGroupInstalled.SetProducts(installedProducts);

            // EmptyText is cleared when a group has products; a group with none is hidden just
            // below anyway.
            toolGroupNew.EmptyText = newProducts.Count > 0 ? string.Empty : "No new products";
            toolGroupAvailable.EmptyText = availableProducts.Count > 0 ? string.Empty : "No available products";
            toolGroupInstalled.EmptyText = installedProducts.Count > 0 ? string.Empty : "No installed products";

            toolGroupNew.Visible = newProducts.Count > 0;
            toolGroupAvailable.Visible = availableProducts.Count > 0;
            toolGroupInstalled.Visible = installedProducts.Count > 0;

            // Starts at 96 and takes the real horizontal DPI from a graphics object created for
            // this control.
            float dpiX = 96;
            using (Graphics g = this.CreateGraphics())
            {
                dpiX = g.DpiX;
            }
            int widthOffset = 0;
            // The extra 160 px of width applies only above 96 DPI; below 96 the grid still drops
            // to 2 columns but keeps the 870 px width.
            if (dpiX > 96)
            {
                widthOffset = 160;
            }
            double columnCount = dpiX == 96 ? 3 : 2;
            int heightOffset = dpiX == 96 ? 90 : 120;
            int initialHeight = dpiX == 96 ? 140 : 160;

            int rows;
            // Height grows by heightOffset per row beyond the first, e.g. 5 new products at 120
            // DPI give ceil(5/2)=3 rows and 160+2*120=400 px. An empty list gives 0 rows and a
            // height below initialHeight (50 px at 96 DPI), but that group is hidden.
            rows = (int)(Math.Ceiling(newProducts.Count/columnCount));
            toolGroupNew.Height = initialHeight + (rows-1)*heightOffset;
            rows = (int)Math.Ceiling(availableProducts.Count/columnCount);
            toolGroupAvailable.Height = initialHeight + (rows-1)*heightOffset;
            rows = (int)Math.Ceiling(installedProducts.Count/columnCount);
            toolGroupInstalled.Height = initialHeight + (rows - 1)*heightOffset;

            toolGroupNew.Width = 870 + widthOffset;
            toolGroupAvailable.Width = 870 + widthOffset;
            toolGroupInstalled.Width = 870 + widthOffset;

            // toolGroupNew keeps its designer Top of 3; each later visible group sits 3 px below
            // the nearest visible group above it, or at 3 when there is none.
            if (toolGroupNew.Visible)
            {
                toolGroupAvailable.Top = toolGroupNew.Top + toolGroupNew.Height + 3;
            }
            else
            {
                toolGroupAvailable.Top = 3;
            }
            if (toolGroupAvailable.Visible)
            {
                toolGroupInstalled.Top = toolGroupAvailable.Top + toolGroupAvailable.Height + 3 ;
            }
            else if (toolGroupNew.Visible)
            {
                toolGroupInstalled.Top = toolGroupNew.Top + toolGroupNew.Height + 3;
            }
            else
            {
                toolGroupInstalled.Top = 3;
            }

            // only show the toolGroup buttons on the first visible toolGroup
            foreach (ToolGroupView tgv in toolGroups)
            {
                tgv.ButtonsVisible = false;
            }

            // Stops at the first visible group, so at most one group shows buttons, and none does
            // when all three lists are empty.
            foreach (ToolGroupView tgv in toolGroups)
            {
                if (tgv.Visible)
                {
                    tgv.ButtonsVisible = true;
                    break;
                }
            }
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
            this.toolGroupNew = new Melretro.SQLtoolbox.DesktopClient.Controls.ToolGroupView();
            this.toolGroupAvailable = new Melretro.SQLtoolbox.DesktopClient.Controls.ToolGroupView();
            this.toolGroupInstalled = new Melretro.SQLtoolbox.DesktopClient.Controls.ToolGroupView();
            this.SuspendLayout();
            // 
            // toolGroupNew
            // 
            this.toolGroupNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolGroupNew.AutoSize = true;
            this.toolGroupNew.ButtonsVisible = true;
            this.toolGroupNew.EmptyText = "";
            this.toolGroupNew.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));            

            this.toolGroupNew.Location = new System.Drawing.Point(3, 3);
            this.toolGroupNew.Name = "toolGroupNew";
            this.toolGroupNew.Size = new System.Drawing.Size(886, 200);
            this.toolGroupNew.TabIndex = 0;
            this.toolGroupNew.Text = "<N> new tools from Melretro";
            // 
            // toolGroupAvailable
            // 
            this.toolGroupAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolGroupAvailable.AutoSize = true;
            this.toolGroupAvailable.ButtonsVisible = false;
            this.toolGroupAvailable.EmptyText = "";
            this.toolGroupAvailable.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));            
            this.toolGroupAvailable.Location = new System.Drawing.Point(3, 209);
            this.toolGroupAvailable.Name = "toolGroupAvailable";
            this.toolGroupAvailable.Size = new System.Drawing.Size(886, 200);
            this.toolGroupAvailable.TabIndex = 1;
            this.toolGroupAvailable.Text = "Tools available for install";
            // 
            // toolGroupInstalled
            // 
            this.toolGroupInstalled.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolGroupInstalled.AutoSize = true;
            this.toolGroupInstalled.ButtonsVisible = false;
            this.toolGroupInstalled.EmptyText = "";
            this.toolGroupInstalled.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));            
            this.toolGroupInstalled.Location = new System.Drawing.Point(3, 415);
            this.toolGroupInstalled.Name = "toolGroupInstalled";
            this.toolGroupInstalled.Size = new System.Drawing.Size(886, 197);
            this.toolGroupInstalled.TabIndex = 2;
            this.toolGroupInstalled.Text = "Tools already installed";
            // 
            // ToolsTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.toolGroupInstalled);
            this.Controls.Add(this.toolGroupAvailable);
            this.Controls.Add(this.toolGroupNew);
            this.DoubleBuffered = true;
            this.Name = "ToolsTab";
            this.Size = new System.Drawing.Size(900, 615);
            this.Load += new System.EventHandler(this.ToolsTab_Load);
            this.VisibleChanged += new System.EventHandler(this.ToolsTab_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
