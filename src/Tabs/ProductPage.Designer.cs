namespace Melretro.SQLtoolbox.DesktopClient.Tabs
{
    partial class ProductPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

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
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance("normal", 1119683251);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance("disabled", 1119683407);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductPage));
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance("normal", 1118593797);
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance("disabled", 1118285735);
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance("normal", 1119683251);
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance("disabled", 1119683407);
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.lblInstallSize = new System.Windows.Forms.Label();
            this.progressBar = new Melretro.SQLtoolbox.DesktopClient.Controls.InstallProgressControl();
            this.lblVersion = new System.Windows.Forms.Label();
            this.ultraPanel2 = new Infragistics.Win.Misc.UltraPanel();
            this.mainscreenshot = new Infragistics.Win.Misc.UltraButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlVideo = new Infragistics.Win.Misc.UltraButton();
            this.screenshotPanel5 = new Infragistics.Win.Misc.UltraButton();
            this.screenshotPanel4 = new Infragistics.Win.Misc.UltraButton();
            this.screenshotPanel3 = new Infragistics.Win.Misc.UltraButton();
            this.screenshotPanel2 = new Infragistics.Win.Misc.UltraButton();
            this.screenshotPanel1 = new Infragistics.Win.Misc.UltraButton();
            this.currentScreenshotIndicator = new System.Windows.Forms.PictureBox();
            this.lblVideo = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblReleased = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.productIcon = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkBack = new Infragistics.Win.Misc.UltraLabel();
            this.btnPurchase = new Infragistics.Win.Misc.UltraButton();
            this.btnInstall = new Infragistics.Win.Misc.UltraButton();
            this.btnDownload = new Infragistics.Win.Misc.UltraButton();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.ultraPanel2.ClientArea.SuspendLayout();
            this.ultraPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currentScreenshotIndicator)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.productIcon)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
            appearance1.BackColor2 = System.Drawing.Color.White;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.BorderColor = System.Drawing.Color.Silver;
            this.ultraPanel1.Appearance = appearance1;
            this.ultraPanel1.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.lblInstallSize);
            this.ultraPanel1.ClientArea.Controls.Add(this.progressBar);
            this.ultraPanel1.ClientArea.Controls.Add(this.lblVersion);
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraPanel2);
            this.ultraPanel1.ClientArea.Controls.Add(this.pnlVideo);
            this.ultraPanel1.ClientArea.Controls.Add(this.screenshotPanel5);
            this.ultraPanel1.ClientArea.Controls.Add(this.screenshotPanel4);
            this.ultraPanel1.ClientArea.Controls.Add(this.screenshotPanel3);
            this.ultraPanel1.ClientArea.Controls.Add(this.screenshotPanel2);
            this.ultraPanel1.ClientArea.Controls.Add(this.screenshotPanel1);
            this.ultraPanel1.ClientArea.Controls.Add(this.currentScreenshotIndicator);
            this.ultraPanel1.ClientArea.Controls.Add(this.lblVideo);
            this.ultraPanel1.ClientArea.Controls.Add(this.panel2);
            this.ultraPanel1.ClientArea.Controls.Add(this.label2);
            this.ultraPanel1.ClientArea.Controls.Add(this.label1);
            this.ultraPanel1.ClientArea.Controls.Add(this.lblReleased);
            this.ultraPanel1.ClientArea.Controls.Add(this.lblProductName);
            this.ultraPanel1.ClientArea.Controls.Add(this.productIcon);
            this.ultraPanel1.Location = new System.Drawing.Point(4, 42);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(892, 567);
            this.ultraPanel1.TabIndex = 0;
            this.ultraPanel1.Text = "ultraPanel1";
            // 
            // lblInstallSize
            // 
            this.lblInstallSize.AutoSize = true;
            this.lblInstallSize.BackColor = System.Drawing.Color.Transparent;
            this.lblInstallSize.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblInstallSize.Location = new System.Drawing.Point(78, 58);
            this.lblInstallSize.Name = "lblInstallSize";
            this.lblInstallSize.Size = new System.Drawing.Size(117, 16);
            this.lblInstallSize.TabIndex = 4;
            this.lblInstallSize.Text = "Install size: {0} MB";
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.LightGray;
            this.progressBar.ErrorMessage = null;
            this.progressBar.Font = new System.Drawing.Font("Arial", 8.25F);
            this.progressBar.InstallInfo = null;
            this.progressBar.IsError = false;
            this.progressBar.Location = new System.Drawing.Point(81, 57);
            this.progressBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.progressBar.MyText = "downloading";
            this.progressBar.Name = "progressBar";
            this.progressBar.Progress = 0;
            this.progressBar.Size = new System.Drawing.Size(430, 30);
            this.progressBar.TabIndex = 30;
            this.progressBar.Visible = false;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblVersion.Location = new System.Drawing.Point(78, 42);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(100, 16);
            this.lblVersion.TabIndex = 3;
            this.lblVersion.Text = "Version: 0.0.0.0";
            // 
            // ultraPanel2
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(208)))), ((int)(((byte)(242)))));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraPanel2.Appearance = appearance2;
            // 
            // ultraPanel2.ClientArea
            // 
            this.ultraPanel2.ClientArea.Controls.Add(this.mainscreenshot);
            this.ultraPanel2.ClientArea.Controls.Add(this.panel3);
            this.ultraPanel2.Location = new System.Drawing.Point(7, 90);
            this.ultraPanel2.Name = "ultraPanel2";
            this.ultraPanel2.Size = new System.Drawing.Size(504, 395);
            this.ultraPanel2.TabIndex = 6;
            this.ultraPanel2.Text = "ultraPanel2";
            // 
            // mainscreenshot
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(208)))), ((int)(((byte)(242)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(238)))), ((int)(((byte)(242)))));
            appearance3.BackGradientAlignment = Infragistics.Win.GradientAlignment.Form;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.Color.Silver;
            this.mainscreenshot.Appearance = appearance3;
            this.mainscreenshot.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.mainscreenshot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mainscreenshot.ImageSize = new System.Drawing.Size(460, 351);
            this.mainscreenshot.ImageTransparentColor = System.Drawing.Color.Black;
            this.mainscreenshot.Location = new System.Drawing.Point(22, 20);
            this.mainscreenshot.Name = "mainscreenshot";
            this.mainscreenshot.ShowFocusRect = false;
            this.mainscreenshot.ShowOutline = false;
            this.mainscreenshot.Size = new System.Drawing.Size(460, 351);
            this.mainscreenshot.TabIndex = 2;
            this.mainscreenshot.UseAppStyling = false;
            this.mainscreenshot.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.mainscreenshot.UseHotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.mainscreenshot.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mainscreenshot.Click += new System.EventHandler(this.mainscreenshot_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Gray;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 393);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(504, 2);
            this.panel3.TabIndex = 0;
            // 
            // pnlVideo
            // 
            appearance4.BorderColor = System.Drawing.Color.Gray;
            appearance4.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.CameraVideo48;
            appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.pnlVideo.Appearance = appearance4;
            this.pnlVideo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.pnlVideo.Location = new System.Drawing.Point(463, 505);
            this.pnlVideo.Name = "pnlVideo";
            this.pnlVideo.ShowFocusRect = false;
            this.pnlVideo.ShowOutline = false;
            this.pnlVideo.Size = new System.Drawing.Size(48, 48);
            this.pnlVideo.TabIndex = 29;
            this.pnlVideo.UseAppStyling = false;
            this.pnlVideo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.pnlVideo.Click += new System.EventHandler(this.pnlVideo_Click);
            // 
            // screenshotPanel5
            // 
            appearance5.BorderColor = System.Drawing.Color.Gray;
            appearance5.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.screenshotPanel5.Appearance = appearance5;
            this.screenshotPanel5.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.screenshotPanel5.Location = new System.Drawing.Point(306, 505);
            this.screenshotPanel5.Name = "screenshotPanel5";
            this.screenshotPanel5.ShowFocusRect = false;
            this.screenshotPanel5.ShowOutline = false;
            this.screenshotPanel5.Size = new System.Drawing.Size(48, 48);
            this.screenshotPanel5.TabIndex = 28;
            this.screenshotPanel5.UseAppStyling = false;
            this.screenshotPanel5.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.screenshotPanel5.Click += new System.EventHandler(this.screenshotPanel5_Click);
            // 
            // screenshotPanel4
            // 
            appearance6.BorderColor = System.Drawing.Color.Gray;
            appearance6.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.screenshotPanel4.Appearance = appearance6;
            this.screenshotPanel4.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.screenshotPanel4.Location = new System.Drawing.Point(252, 505);
            this.screenshotPanel4.Name = "screenshotPanel4";
            this.screenshotPanel4.ShowFocusRect = false;
            this.screenshotPanel4.ShowOutline = false;
            this.screenshotPanel4.Size = new System.Drawing.Size(48, 48);
            this.screenshotPanel4.TabIndex = 27;
            this.screenshotPanel4.UseAppStyling = false;
            this.screenshotPanel4.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.screenshotPanel4.Click += new System.EventHandler(this.screenshotPanel4_Click);
            // 
            // screenshotPanel3
            // 
            appearance7.BorderColor = System.Drawing.Color.Gray;
            appearance7.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.screenshotPanel3.Appearance = appearance7;
            this.screenshotPanel3.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.screenshotPanel3.Location = new System.Drawing.Point(198, 505);
            this.screenshotPanel3.Name = "screenshotPanel3";
            this.screenshotPanel3.ShowFocusRect = false;
            this.screenshotPanel3.ShowOutline = false;
            this.screenshotPanel3.Size = new System.Drawing.Size(48, 48);
            this.screenshotPanel3.TabIndex = 26;
            this.screenshotPanel3.UseAppStyling = false;
            this.screenshotPanel3.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.screenshotPanel3.Click += new System.EventHandler(this.screenshotPanel3_Click);
            // 
            // screenshotPanel2
            // 
            appearance8.BorderColor = System.Drawing.Color.Gray;
            appearance8.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.screenshotPanel2.Appearance = appearance8;
            this.screenshotPanel2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.screenshotPanel2.Location = new System.Drawing.Point(144, 505);
            this.screenshotPanel2.Name = "screenshotPanel2";
            this.screenshotPanel2.ShowFocusRect = false;
            this.screenshotPanel2.ShowOutline = false;
            this.screenshotPanel2.Size = new System.Drawing.Size(48, 48);
            this.screenshotPanel2.TabIndex = 25;
            this.screenshotPanel2.UseAppStyling = false;
            this.screenshotPanel2.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.screenshotPanel2.Click += new System.EventHandler(this.screenshotPanel2_Click);
            // 
            // screenshotPanel1
            // 
            appearance9.BorderColor = System.Drawing.Color.Gray;
            appearance9.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.screenshotPanel1.Appearance = appearance9;
            this.screenshotPanel1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.screenshotPanel1.Location = new System.Drawing.Point(90, 505);
            this.screenshotPanel1.Name = "screenshotPanel1";
            this.screenshotPanel1.ShowFocusRect = false;
            this.screenshotPanel1.ShowOutline = false;
            this.screenshotPanel1.Size = new System.Drawing.Size(48, 48);
            this.screenshotPanel1.TabIndex = 24;
            this.screenshotPanel1.UseAppStyling = false;
            this.screenshotPanel1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.screenshotPanel1.Click += new System.EventHandler(this.screenshotPanel1_Click);
            // 
            // currentScreenshotIndicator
            // 
            this.currentScreenshotIndicator.BackColor = System.Drawing.Color.Transparent;
            this.currentScreenshotIndicator.BackgroundImage = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.darkdownarrow16x16;
            this.currentScreenshotIndicator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.currentScreenshotIndicator.Location = new System.Drawing.Point(104, 483);
            this.currentScreenshotIndicator.Margin = new System.Windows.Forms.Padding(0);
            this.currentScreenshotIndicator.Name = "currentScreenshotIndicator";
            this.currentScreenshotIndicator.Size = new System.Drawing.Size(16, 16);
            this.currentScreenshotIndicator.TabIndex = 23;
            this.currentScreenshotIndicator.TabStop = false;
            // 
            // lblVideo
            // 
            this.lblVideo.AutoSize = true;
            this.lblVideo.BackColor = System.Drawing.Color.Transparent;
            this.lblVideo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblVideo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblVideo.Location = new System.Drawing.Point(418, 521);
            this.lblVideo.Name = "lblVideo";
            this.lblVideo.Size = new System.Drawing.Size(39, 15);
            this.lblVideo.TabIndex = 11;
            this.lblVideo.Text = "Video";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.flowLayoutPanel1);
            this.panel2.Location = new System.Drawing.Point(534, 29);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.MaximumSize = new System.Drawing.Size(324, 516);
            this.panel2.MinimumSize = new System.Drawing.Size(324, 516);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(324, 516);
            this.panel2.TabIndex = 9;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(324, 516);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label2.Location = new System.Drawing.Point(4, 521);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 15);
            this.label2.TabIndex = 8;
            this.label2.Text = "Screenshots";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(530, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(187, 19);
            this.label1.TabIndex = 5;
            this.label1.Text = "Application Description";
            // 
            // lblReleased
            // 
            this.lblReleased.AutoSize = true;
            this.lblReleased.BackColor = System.Drawing.Color.Transparent;
            this.lblReleased.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblReleased.Location = new System.Drawing.Point(78, 26);
            this.lblReleased.Name = "lblReleased";
            this.lblReleased.Size = new System.Drawing.Size(157, 16);
            this.lblReleased.TabIndex = 2;
            this.lblReleased.Text = "Released: mmm dd, yyyy";
            // 
            // lblProductName
            // 
            this.lblProductName.AutoSize = true;
            this.lblProductName.BackColor = System.Drawing.Color.Transparent;
            this.lblProductName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblProductName.Location = new System.Drawing.Point(77, 7);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(118, 19);
            this.lblProductName.TabIndex = 1;
            this.lblProductName.Text = "Product Name";
            // 
            // productIcon
            // 
            this.productIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.productIcon.Location = new System.Drawing.Point(7, 7);
            this.productIcon.Name = "productIcon";
            this.productIcon.Size = new System.Drawing.Size(64, 64);
            this.productIcon.TabIndex = 0;
            this.productIcon.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.linkBack);
            this.panel1.Controls.Add(this.btnPurchase);
            this.panel1.Controls.Add(this.btnInstall);
            this.panel1.Controls.Add(this.btnDownload);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(900, 39);
            this.panel1.TabIndex = 3;
            // 
            // linkBack
            // 
            appearance10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(112)))), ((int)(((byte)(192)))));
            appearance10.Image = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.Move_Previous__Arrow_24;
            this.linkBack.Appearance = appearance10;
            this.linkBack.AutoSize = true;
            this.linkBack.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            appearance11.FontData.UnderlineAsString = "True";
            appearance11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(112)))), ((int)(((byte)(192)))));
            this.linkBack.HotTrackAppearance = appearance11;
            this.linkBack.Location = new System.Drawing.Point(4, 8);
            this.linkBack.Name = "linkBack";
            this.linkBack.Size = new System.Drawing.Size(134, 20);
            this.linkBack.TabIndex = 8;
            this.linkBack.Text = " Back to Tools";
            this.linkBack.UseAppStyling = false;
            this.linkBack.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.linkBack.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.linkBack.WrapText = false;
            this.linkBack.Click += new System.EventHandler(this.linkBack_Click);
            // 
            // btnPurchase
            // 
            this.btnPurchase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance12.ForeColor = System.Drawing.Color.White;
            appearance12.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_blue;
            appearance12.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnPurchase.Appearance = appearance12;
            appearance13.ForeColor = System.Drawing.Color.White;
            appearance13.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_blue;
            appearance13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            appearance14.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance14.ImageBackground")));
            appearance14.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnPurchase.Appearances.Add(appearance13);
            this.btnPurchase.Appearances.Add(appearance14);
            this.btnPurchase.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.btnPurchase.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            appearance15.BorderColor = System.Drawing.Color.Transparent;
            appearance15.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_hover_blue;
            appearance15.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnPurchase.HotTrackAppearance = appearance15;
            this.btnPurchase.Location = new System.Drawing.Point(778, 6);
            this.btnPurchase.Name = "btnPurchase";
            appearance16.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance16.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_pressed_blue;
            appearance16.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnPurchase.PressedAppearance = appearance16;
            this.btnPurchase.ShowFocusRect = false;
            this.btnPurchase.ShowOutline = false;
            this.btnPurchase.Size = new System.Drawing.Size(115, 26);
            this.btnPurchase.TabIndex = 6;
            this.btnPurchase.Text = "purchase";
            this.btnPurchase.UseAppStyling = false;
            this.btnPurchase.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btnPurchase.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnPurchase.WrapText = false;
            this.btnPurchase.Click += new System.EventHandler(this.btnPurchase_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance17.ForeColor = System.Drawing.Color.White;
            appearance17.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
            appearance17.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.Appearance = appearance17;
            appearance18.ForeColor = System.Drawing.Color.White;
            appearance18.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance23.ImageBackground")));
            appearance18.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            appearance19.FontData.BoldAsString = "True";
            appearance19.ForeColor = System.Drawing.Color.Black;
            appearance19.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance24.ImageBackground")));
            appearance19.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.Appearances.Add(appearance18);
            this.btnInstall.Appearances.Add(appearance19);
            this.btnInstall.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.btnInstall.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            appearance20.BorderColor = System.Drawing.Color.Transparent;
            appearance20.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance25.ImageBackground")));
            appearance20.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.HotTrackAppearance = appearance20;
            this.btnInstall.Location = new System.Drawing.Point(536, 6);
            this.btnInstall.Name = "btnInstall";
            appearance21.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance21.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_pressed;
            appearance21.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnInstall.PressedAppearance = appearance21;
            this.btnInstall.ShowFocusRect = false;
            this.btnInstall.ShowOutline = false;
            this.btnInstall.Size = new System.Drawing.Size(115, 26);
            this.btnInstall.TabIndex = 5;
            this.btnInstall.Text = "install";
            this.btnInstall.UseAppStyling = false;
            this.btnInstall.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btnInstall.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnInstall.WrapText = false;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance22.ForeColor = System.Drawing.Color.White;
            appearance22.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_blue;
            appearance22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.Appearance = appearance22;
            appearance23.ForeColor = System.Drawing.Color.White;
            appearance23.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_blue;
            appearance23.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            appearance24.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance17.ImageBackground")));
            appearance24.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.Appearances.Add(appearance23);
            this.btnDownload.Appearances.Add(appearance24);
            this.btnDownload.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            this.btnDownload.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            appearance25.BorderColor = System.Drawing.Color.Transparent;
            appearance25.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_hover_blue;
            appearance25.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.HotTrackAppearance = appearance25;
            this.btnDownload.Location = new System.Drawing.Point(657, 6);
            this.btnDownload.Name = "btnDownload";
            appearance26.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance26.ImageBackground = global::Melretro.SQLtoolbox.DesktopClient.Properties.Resources.sqltoolbox_action_button_pressed_blue;
            appearance26.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            this.btnDownload.PressedAppearance = appearance26;
            this.btnDownload.ShowFocusRect = false;
            this.btnDownload.ShowOutline = false;
            this.btnDownload.Size = new System.Drawing.Size(115, 26);
            this.btnDownload.TabIndex = 4;
            this.btnDownload.Text = "download only";
            this.btnDownload.UseAppStyling = false;
            this.btnDownload.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btnDownload.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnDownload.WrapText = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // ProductPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ultraPanel1);
            this.Name = "ProductPage";
            this.Size = new System.Drawing.Size(900, 615);
            this.VisibleChanged += new System.EventHandler(this.ProductPage_VisibleChanged);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            this.ultraPanel2.ClientArea.ResumeLayout(false);
            this.ultraPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.currentScreenshotIndicator)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.productIcon)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private System.Windows.Forms.PictureBox productIcon;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblReleased;
        private Infragistics.Win.Misc.UltraPanel ultraPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblInstallSize;
        private System.Windows.Forms.Panel panel2;
        private Infragistics.Win.Misc.UltraButton btnPurchase;
        private Infragistics.Win.Misc.UltraButton btnInstall;
        private Infragistics.Win.Misc.UltraButton btnDownload;
        private Infragistics.Win.Misc.UltraLabel linkBack;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblVideo;
        private Infragistics.Win.Misc.UltraButton pnlVideo;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox currentScreenshotIndicator;
        private Infragistics.Win.Misc.UltraButton screenshotPanel1;
        private Infragistics.Win.Misc.UltraButton screenshotPanel5;
        private Infragistics.Win.Misc.UltraButton screenshotPanel4;
        private Infragistics.Win.Misc.UltraButton screenshotPanel3;
        private Infragistics.Win.Misc.UltraButton screenshotPanel2;
        private Controls.InstallProgressControl progressBar;
        private Infragistics.Win.Misc.UltraButton mainscreenshot;
    }
}
