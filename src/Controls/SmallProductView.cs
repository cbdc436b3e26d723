/*
 * Shows one toolbox product as a fixed 281x80 tile with its name, short description, icon and
 * "NEW" badge, plus a checkbox that adds the product to the application's cart or removes it. The
 * constructor subscribes to the application's cart-changed, install-status and install-completed
 * events, and Dispose unsubscribes from them. The handlers ignore other products except to enable
 * or disable the checkbox, and most of them end in UpdateControls. UpdateControls repaints the
 * tile and shows either the checkbox or the install progress bar. Set ProductId before the tile is
 * shown, because product stays null until then and UpdateControls does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLtoolbox.DesktopClient.Dialogs;
using Infragistics.Win;

namespace Melretro.SQLtoolbox.DesktopClient.Controls
{
	public class SmallProductView : BaseUserControl
	{
		#region Data Members
		/// <summary>
		/// Key that identifies this tile to the image cache, built in the ProductId setter; id 42
		/// gives "SmallProductView42".
		/// </summary>
		string callerid;

		System.Windows.Forms.Panel panel1;
		Infragistics.Win.UltraWinEditors.UltraCheckEditor cbTitle;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Latest install status for this product, or null when none applies; UpdateControls clears
		/// it whenever the checkbox is unchecked.
		/// </summary>
		InstallInfo installInfo;
		int productId;
		ToolboxProduct product;
		System.Windows.Forms.PictureBox productIcon;
		private System.Windows.Forms.Label lblShortDescription;
		private Infragistics.Win.Misc.UltraPanel pnlNew;
		private System.Windows.Forms.Label label1;
		private InstallProgressControl progressBar;
		private System.Windows.Forms.Label lblInstalled;
		/// <summary>
		/// True while the checkbox is being set from application events, so
		/// titleCheckbox_CheckedChanged does not send the change back to the application.
		/// </summary>
		private bool cartChangeUpdate = false;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private Infragistics.Win.Misc.UltraLabel lblProductName;
		#endregion

		#region Initialization and Cleanup


		public SmallProductView()
		{
			InitializeComponent();

			app.OnCartChanged += new EventHandler<ProductCartStateChangeArgs>(Application_OnCartChanged);
			app.OnInstallStatusChanged += new EventHandler<InstallInfo>(Application_OnInstallStatusChanged);
			app.OnInstallCompleted += new EventHandler<InstallInfo>(Application_OnInstallCompleted);

			this.progressBar.OnRetryCanceled += new EventHandler(ProgressBar_OnRetryCanceled);
		}

		public int ProductId
		{
			get { return this.productId; }
			set 
			{ 
				this.productId = value;
				// Every assignment builds a new ToolboxProduct and a new callerid from the id.
				this.product = new ToolboxProduct(value);
				this.callerid = "SmallProductView" + value.ToString();
			}
		}

		public bool HasError
		{
			get { return installInfo != null && installInfo.Phase == InstallPhase.Error; }
		}
		#endregion

		#region Event handlers

		private void SmallProductView_Load(object sender, System.EventArgs e)
		{
            this.UpdateControls();
		}
       

		private void titleCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checkbox changes made by this class in response to application events skip the cart
			// calls.
			if (this.cartChangeUpdate)
				return;

			if (this.cbTitle.Checked)
			{
				this.app.AddProductToCart(this.productId);
			}
			else
			{
				this.app.RemoveProductFromCart(this.productId);
			}

			this.InvokeUpdate(new MethodInvoker(UpdateControls));
		}



		#region application events

		private void Application_OnInstallStatusChanged(object sender, InstallInfo e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler<InstallInfo>(Application_OnInstallStatusChanged), new object[] { sender, e });
				return;
			}

			// Events for other products only gate this checkbox: it is disabled while the
			// application is installing or downloading anything.
			if (e.Product.ID != this.productId)
			{
				this.cbTitle.Enabled = !this.app.Installing && !this.app.Downloading;
				return;
			}

			// Once an error is recorded, later status updates are ignored until
			// ProgressBar_OnRetryCanceled clears installInfo.
			if (this.installInfo != null && this.installInfo.Phase == InstallPhase.Error)
				return;

			this.installInfo = e;
			if (e != null && e.Phase == InstallPhase.InstallCanceled)
			{
				this.cartChangeUpdate = true;			// don't want to notify the Application since we already know about it
				this.cbTitle.Checked = false;
				this.cartChangeUpdate = false;
			}
			this.InvokeUpdate(new MethodInvoker(UpdateControls));
		}

		private void HandleIconCallback(string cid, System.Drawing.Image image)
		{
			this.InvokeImageCallback(new ImageCacheCallback(UpdateIcon), cid, image);
		}

		private void ProgressBar_OnRetryCanceled(object sender, EventArgs e)
		{
			// Clearing the error lets status events through again. Unchecking below raises
			// titleCheckbox_CheckedChanged, which removes the product from the cart and refreshes,
			// so only the unchecked case refreshes here.
			this.installInfo = null;

			if (this.cbTitle.Checked)		// user clicked OK on the retry dialog
			{
				this.cbTitle.Checked = false;
			}
			else
			{
				this.InvokeUpdate(new MethodInvoker(UpdateControls));
			}
		}

		private void Application_OnCartChanged(object sender, ProductCartStateChangeArgs e)
		{
			if (e.ProductId != this.productId)
				return;

			// The finally block resets the flag even if the refresh throws, so later user clicks
			// still reach the cart.
			this.cartChangeUpdate = true;
			try
			{
				this.cbTitle.Checked = e.InCart;
				this.InvokeUpdate(new MethodInvoker(UpdateControls));
			}
			finally
			{
				this.cartChangeUpdate = false;
			}
		}

		private void Application_OnInstallCompleted(object sender, InstallInfo e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler<InstallInfo>(Application_OnInstallCompleted), new object[] { sender, e });
				return;
			}

			// The completion of another product re-enables this checkbox once nothing is
			// installing or downloading; this product's own completion is left to the status
			// events.
			if (e == null || e.Product.ID != this.productId)
				this.cbTitle.Enabled = !this.app.Installing && !this.app.Downloading;
		}


		#endregion

		#region refresh

		public override void Refresh()
		{
			base.Refresh();
			UpdateControls();
		}


		protected override void UpdateControls()
		{
			// product is null until ProductId is set; negative ids are not drawn.
			if (product == null || product.ID < 0)
				return;

			bool isChecked = cbTitle.Checked;
			// Darker blues mark a selected tile.
			this.panel1.BackColor = isChecked ? Color.FromArgb(134, 173, 209) : Color.FromArgb(196, 221, 239);
			this.BackColor = isChecked ? Color.FromArgb(180, 204, 226) : Color.FromArgb(227, 235, 241);
									
			if (product.InstalledState == ProductInstalledState.NotInstalled)
			{
				this.cbTitle.Text = "Check to download.";
				this.cbTitle.Enabled = true;
			}
			else if (product.InstalledState == ProductInstalledState.InstalledOutOfDate)
			{
				this.cbTitle.Text = "Update available.  Check to download.";
				this.cbTitle.Enabled = true;
			}
			else if (product.InstalledState == ProductInstalledState.InstalledUpToDate)
			{
				this.cbTitle.Text = "Installed. Check to download.";
				this.cbTitle.Enabled = true;
			}

			// While the box is checked, "Selected" replaces the installed-state text chosen above.
			if (isChecked)
				this.cbTitle.Text = "Selected";

			this.lblProductName.Text = product.ProductName;
			lblShortDescription.Text = product.DescriptionShort;
			// GetImage returns the image it has now, and HandleIconCallback may deliver the icon
			// later through UpdateIcon.
			productIcon.Image = this.app.GetImage(this.callerid, product.IconURL, new ImageCacheCallback(HandleIconCallback));
			pnlNew.Visible = product.IsNew && product.InstalledState == ProductInstalledState.NotInstalled;
			// Keeps the description from running under the badge: at width 281 and left 59, it is
			// 281-59-48 = 174 with the badge and 222 without.
			if (pnlNew.Visible)
				lblShortDescription.Width = this.Width - lblShortDescription.Left - pnlNew.Width;
			else
				lblShortDescription.Width = this.Width - lblShortDescription.Left;

			progressBar.InstallInfo = installInfo;

			if (isChecked)
			{
				// A checked product with no install activity, or a canceled one, shows the
				// checkbox again and a reset progress bar.
				if (installInfo == null || installInfo.Phase == InstallPhase.InstallCanceled)
				{
					this.cbTitle.Visible = true;
					this.progressBar.Visible = false;
					this.progressBar.Reset();
				}
				else
				{
					this.cbTitle.Visible = false;
					this.progressBar.Visible = true;

					if (installInfo.Phase == InstallPhase.DownloadComplete)
					{
						this.progressBar.MyText = "Download Complete";
					}
					else if (installInfo.Phase == InstallPhase.InstallComplete)
					{
						this.progressBar.MyText = "Install Complete";
						this.progressBar.Progress = installInfo.Progress;
					}				
					else if (installInfo.Phase == InstallPhase.Error)
					{
						// In the Error phase, installInfo.Exception is read without a null check.
						this.progressBar.ErrorMessage = "The following error was encountered during the operation: " + this.installInfo.Exception.Message;
						this.progressBar.IsError = true;
						
					}
					else
					{
						this.progressBar.IsError = false;
						this.progressBar.Progress = installInfo.Progress;
						if (!String.IsNullOrEmpty(this.installInfo.ProgressText))
						{
							string s = this.installInfo.ProgressText;
							// Progress text always ends up 30 characters long: longer text keeps
							// its first 27 characters plus "...", and shorter text is padded with
							// spaces.
							if (s.Length > 30)
								s = s.Substring(0, 27) + "...";
							else
								s = s.PadRight(30);
							this.progressBar.MyText = s;
						}
						else
						{
							this.progressBar.MyText = this.installInfo.Phase.ToString();
						}
					}
				}
			}
			else
			{
				// Unchecking discards install state, so a later check starts with the plain
				// checkbox.
				installInfo = null;
				this.cbTitle.Visible = true;
				this.progressBar.Visible = false;
				this.progressBar.Reset();
			}


		}

		private void UpdateIcon(string callerid, System.Drawing.Image image)
		{
			this.productIcon.Image = image;
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			LoadProductPage();
		}


		#endregion

		private void lblProductName_Click(object sender, System.EventArgs e)
		{
			LoadProductPage();
		}

		/// <summary>
		/// Asks the application to switch the tools view to this product's page; both the name
		/// label and the "Learn more" link use it.
		/// </summary>
		private void LoadProductPage()
		{
			this.app.NotifyToolsPageChangeRequest(this.productId, ToolsPageView.ProductPage);
		}


		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Removing the handlers ends the application's references to this tile. The new
				// delegates match the ones added because delegate equality compares target and
				// method.
				app.OnCartChanged -= new EventHandler<ProductCartStateChangeArgs>(Application_OnCartChanged);
				app.OnInstallStatusChanged -= new EventHandler<InstallInfo>(Application_OnInstallStatusChanged);
				app.OnInstallCompleted -= new EventHandler<InstallInfo>(Application_OnInstallCompleted);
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
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbTitle = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.progressBar = new Melretro.SQLtoolbox.DesktopClient.Controls.InstallProgressControl();
			this.lblInstalled = new System.Windows.Forms.Label();
			this.productIcon = new System.Windows.Forms.PictureBox();
			this.lblShortDescription = new System.Windows.Forms.Label();
			this.pnlNew = new Infragistics.Win.Misc.UltraPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.lblProductName = new Infragistics.Win.Misc.UltraLabel();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.productIcon)).BeginInit();
			this.pnlNew.ClientArea.SuspendLayout();
			this.pnlNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.Controls.Add(this.cbTitle);
			this.panel1.Controls.Add(this.progressBar);
			this.panel1.Controls.Add(this.lblInstalled);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(281, 20);
			this.panel1.TabIndex = 0;
			// 
			// cbTitle
			// 
			appearance1.ForeColor = System.Drawing.Color.RoyalBlue;
			this.cbTitle.Appearance = appearance1;
			this.cbTitle.BackColor = System.Drawing.Color.Transparent;
			this.cbTitle.BackColorInternal = System.Drawing.Color.Transparent;
			appearance2.FontData.BoldAsString = "True";
			appearance2.ForeColor = System.Drawing.Color.White;
			this.cbTitle.CheckedAppearance = appearance2;
			this.cbTitle.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
			this.cbTitle.Location = new System.Drawing.Point(6, 1);
			this.cbTitle.Name = "cbTitle";
			this.cbTitle.Size = new System.Drawing.Size(272, 18);
			this.cbTitle.TabIndex = 2;
			this.cbTitle.Text = "<TEXT>";
			this.cbTitle.UseAppStyling = false;
			this.cbTitle.CheckedChanged += new System.EventHandler(this.titleCheckbox_CheckedChanged);
			// 
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.progressBar.ErrorMessage = null;
			this.progressBar.InstallInfo = null;
			this.progressBar.IsError = false;
			this.progressBar.Location = new System.Drawing.Point(0, 0);
			this.progressBar.MyText = "<X>";
			this.progressBar.Name = "progressBar";
			this.progressBar.Progress = 50;
			this.progressBar.Size = new System.Drawing.Size(281, 20);
			this.progressBar.TabIndex = 3;
			this.progressBar.Visible = false;
			// 
			// lblInstalled
			// 
			this.lblInstalled.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblInstalled.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblInstalled.Location = new System.Drawing.Point(0, 0);
			this.lblInstalled.Name = "lblInstalled";
			this.lblInstalled.Size = new System.Drawing.Size(281, 20);
			this.lblInstalled.TabIndex = 4;
			this.lblInstalled.Text = "Installed";
			this.lblInstalled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblInstalled.Visible = false;
			// 
			// productIcon
			// 
			this.productIcon.Location = new System.Drawing.Point(4, 26);
			this.productIcon.Name = "productIcon";
			this.productIcon.Size = new System.Drawing.Size(48, 48);
			this.productIcon.TabIndex = 2;
			this.productIcon.TabStop = false;
			// 
			// lblShortDescription
			// 
			this.lblShortDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblShortDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblShortDescription.Location = new System.Drawing.Point(59, 45);
			this.lblShortDescription.Name = "lblShortDescription";
			this.lblShortDescription.Size = new System.Drawing.Size(219, 29);
			this.lblShortDescription.TabIndex = 5;
			this.lblShortDescription.Text = "Product short description";
			// 
			// pnlNew
			// 
			this.pnlNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance3.BackColor = System.Drawing.Color.Transparent;
			appearance3.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.badge_new;
			appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Centered;
			this.pnlNew.Appearance = appearance3;
			// 
			// pnlNew.ClientArea
			// 
			this.pnlNew.ClientArea.Controls.Add(this.label1);
			this.pnlNew.Location = new System.Drawing.Point(230, 20);
			this.pnlNew.Name = "pnlNew";
			this.pnlNew.Size = new System.Drawing.Size(48, 48);
			this.pnlNew.TabIndex = 6;
			this.pnlNew.Text = "ultraPanel1";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(9, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "NEW";
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(206, 61);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(69, 13);
			this.linkLabel1.TabIndex = 7;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Learn more...";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// lblProductName
			// 
			this.lblProductName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblProductName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			appearance4.FontData.UnderlineAsString = "True";
			this.lblProductName.HotTrackAppearance = appearance4;
			this.lblProductName.Location = new System.Drawing.Point(58, 26);
			this.lblProductName.Name = "lblProductName";
			this.lblProductName.Size = new System.Drawing.Size(217, 19);
			this.lblProductName.TabIndex = 8;
			this.lblProductName.Text = "Product Name";
			this.lblProductName.UseAppStyling = false;
			this.lblProductName.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblProductName.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblProductName.Click += new System.EventHandler(this.lblProductName_Click);
			// 
			// SmallProductView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.pnlNew);
			this.Controls.Add(this.lblProductName);
			this.Controls.Add(this.lblShortDescription);
			this.Controls.Add(this.productIcon);
			this.Controls.Add(this.panel1);
			this.MaximumSize = new System.Drawing.Size(281, 80);
			this.MinimumSize = new System.Drawing.Size(281, 80);
			this.Name = "SmallProductView";
			this.Size = new System.Drawing.Size(281, 80);
			this.Load += new System.EventHandler(this.SmallProductView_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.productIcon)).EndInit();
			this.pnlNew.ClientArea.ResumeLayout(false);
			this.pnlNew.ClientArea.PerformLayout();
			this.pnlNew.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
