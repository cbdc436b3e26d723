/*
 * Shows a bordered strip with a bold label and an arrow button. Clicking either one opens the
 * product's documentation URL in the browser.
 */
using System;
using Melretro.SQLtoolbox.DesktopClient.Helper;

namespace Melretro.SQLtoolbox.DesktopClient
{
	/// <summary>
	/// Link to the product's online documentation on the product page; hidden when the product
	/// has no documentation URL.
	/// </summary>
	public class ProductPageDocLink : System.Windows.Forms.UserControl
	{
		ToolboxProduct product;

		#region Initialization and Cleanup
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraPanel ultraPanel1;
		private Infragistics.Win.Misc.UltraButton ultraButton1;
		private Infragistics.Win.Misc.UltraLabel label1;

		public ProductPageDocLink(int productid)
		{
			InitializeComponent();
			this.product = new ToolboxProduct(productid);

			// An empty or missing link text falls back to "Documentation", which replaces the
			// designer's "<TEXT>" placeholder.
			this.label1.Text = string.IsNullOrEmpty(product.DocLinkText) ? "Documentation" : product.DocLinkText;
			this.Visible = !string.IsNullOrEmpty(product.DocLinkTextURL);
		}

#endregion

		#region Documentation link

		/// <summary>
		/// The arrow button's Click is wired here too. The URL is read at click time from the
		/// product built in the constructor.
		/// </summary>
		private void label1_Click(object sender, System.EventArgs e)
		{
			WebBrowserHelper.OpenUrl(product.DocLinkTextURL);
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Only the components container is disposed here; the base call disposes the child
		/// controls held in Controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.label1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            appearance4.BorderColor = System.Drawing.Color.Silver;
            this.ultraPanel1.Appearance = appearance4;
            this.ultraPanel1.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.label1);
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraButton1);
            this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(300, 27);
            this.ultraPanel1.TabIndex = 4;
            this.ultraPanel1.Text = "ultraPanel1";
            // 
            // ultraButton1
            // 
            this.ultraButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.darkrightarrow;
            appearance1.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
            this.ultraButton1.Appearance = appearance1;
            this.ultraButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.ultraButton1.Location = new System.Drawing.Point(275, 6);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.ShowFocusRect = false;
            this.ultraButton1.ShowOutline = false;
            this.ultraButton1.Size = new System.Drawing.Size(16, 16);
            this.ultraButton1.TabIndex = 1;
            this.ultraButton1.UseAppStyling = false;
            this.ultraButton1.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.ultraButton1.UseHotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.ultraButton1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ultraButton1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label1
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.label1.Appearance = appearance2;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            appearance3.FontData.UnderlineAsString = "True";
            this.label1.HotTrackAppearance = appearance3;
            this.label1.Location = new System.Drawing.Point(2, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "<TEXT>";
            this.label1.UseAppStyling = false;
            this.label1.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.label1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // ProductPageDocLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.Controls.Add(this.ultraPanel1);
            this.Name = "ProductPageDocLink";
            this.Size = new System.Drawing.Size(300, 27);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
