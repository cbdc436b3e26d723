/*
 * A user control that shows a product link and an arrow button, and opens a new mail message about
 * that product when either is clicked. The constructor loads the product once from its id and sets
 * the label text. Each click builds a mailto URI from the product's name, long description and
 * features, or from the product's own mail subject and body. It then passes that URI to the shell.
 */
using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using Melretro.SQLtoolbox.DesktopClient;
using Melretro.SQLtoolbox.DesktopClient.Dialogs;

namespace Melretro.SQLtoolbox.DesktopClient
{
	public class ProductPageMailto : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set once in the constructor and read on every click, so the mail content always reflects
		/// the product as it was loaded.
		/// </summary>
		ToolboxProduct product;

		#region Initialization and Cleanup
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraPanel ultraPanel1;
		private Infragistics.Win.Misc.UltraButton ultraButton1;
		private Infragistics.Win.Misc.UltraLabel label1;

		public ProductPageMailto(int productid)
		{
			InitializeComponent();
			this.product = new ToolboxProduct(productid);

			// A null or empty MailToText falls back to the fixed caption.
			this.label1.Text = string.IsNullOrEmpty(product.MailToText) ? "Tell a colleague" : product.MailToText;
		}

#endregion

		#region Mailto: link creator

		/// <summary>
		/// The arrow button and the label share this handler.
		/// </summary>
		private void label1_Click(object sender, System.EventArgs e)
		{
			string mailsubject = string.Format("RE: {0}", product.ProductName);
			// The default body lists the product name, the long description and the features,
			// separated by CR/LF pairs.
			string mailbody = string.Format("I thought you mind find this interesting: \r\n\r\n{0}\r\n{1}\r\nFeatures:\r\n{2}",
				product.ProductName, 
				product.DescriptionLong, 
				product.FeaturesLines);

			// Product-specific subject and body replace the defaults entirely, but only when they
			// are non-empty.
			if (!string.IsNullOrEmpty(product.MailToSubject))
				mailsubject = product.MailToSubject;
			if (!string.IsNullOrEmpty(product.MailToBody))
				mailbody = product.MailToBody;

			// a few manual edits because the UrlEncode method doesn't handle CR/LF nicely; "&",
			// "#" and "?" would otherwise end the subject or body early
			string[] escapestrings = { "%", "\r\n", "&", "#", "?" };
			// "%" must be escaped before CR/LF. Otherwise "\r\n" would first become "%0d%0a", and
			// that "%" would then be turned into "%25", giving "%250d%250a".
			foreach (string s in escapestrings)
			{
				// Only these five strings are percent-encoded. All other characters, spaces
				// included, go into the URI unchanged.
				mailsubject = mailsubject.Replace(s, HttpUtility.UrlEncode(s));
				mailbody = mailbody.Replace(s, HttpUtility.UrlEncode(s));
			}

			// The recipient is left blank so the mail client asks the user whom to send it to.
			string mailto = string.Format("mailto:{0}?subject={1}&body={2}",
				"", mailsubject, mailbody);

			// Starting a mailto URI needs a registered mail handler, and the call fails when there
			// is none.
			try
			{
				System.Diagnostics.Process.Start(mailto);
			}
			catch (Exception ex)
			{
				// The exception is passed to the message box along with the text, and this control
				// is its owner.
				ApplicationMessageBox.ShowError(this, "Failed to create email message.  You may need to install an email client.", ex);
			}
		}

		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// The components container is only released on an explicit Dispose, not from a
			// finalizer.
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
            // ProductPageMailto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.Controls.Add(this.ultraPanel1);
            this.Name = "ProductPageMailto";
            this.Size = new System.Drawing.Size(300, 27);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
