/*
 * Shows one toolbox product on a tab: its name, release date, version, install size and icon, up
 * to five screenshot thumbnails with a large preview, an optional video link, and a description
 * column built from labels. Setting ProductId resets the install status and the image caller id.
 * UpdateControls then fills the controls from product when the page becomes visible or the
 * application reports refreshed metadata. Install status events and the progress bar's retry
 * cancel write the installInfo field, which UpdateProgress reads to drive the progress bar and the
 * buttons. Images arrive through app.GetImage callbacks that are routed back to the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Melretro.SQLtoolbox.DesktopClient.Tabs
{
    public partial class ProductPage : BaseTab
    {
        /// <summary>
        /// Latest install status for the shown product, or null when the last event was for another
        /// product or a retry was canceled. It is written by event handlers that may run off the UI
        /// thread and read by UpdateProgress.
        /// </summary>
        private InstallInfo installInfo;

        /// <summary>
        /// Predefined list of buttons for showing screenshots
        /// </summary>
        Infragistics.Win.Misc.UltraButton[] screenshotPanels;

        /// <summary>
        /// Index of selected screenshot
        /// </summary>
        int currentScreenshot;

        /// <summary>
        /// Back
        /// </summary>
        ToolsPageView backView;

        /// <summary>
        /// Determines which front-end tools tab to display when returning to Tools
        /// </summary>
        public ToolsPageView BackView
        {
            get { return backView; }
            set { backView = value; }
        }

        /// <summary>
        /// Write-only; it changes the ID on the existing product object rather than replacing it.
        /// It does not rebuild the controls itself, which happens on the next VisibleChanged or
        /// metadata refresh. For example, value 42 gives callerid "ProductPage42".
        /// </summary>
        public int ProductId
        {
            set
            {
                product.ID = value;
                // Clearing the old product's status here makes UpdateProgress hide the bar and
                // show the install size label again.
                installInfo = null;
                UpdateProgress();
                callerid = "ProductPage" + value;
            }
        }

        /// <summary>
        /// Product we are displaying
        /// </summary>
        ToolboxProduct product;

        /// <summary>
        /// Key passed to app.GetImage. Screenshot requests append ":" and the thumbnail index, e.g.
        /// "ProductPage42:3", which UpdateScreenshot splits to find the thumbnail.
        /// </summary>
        private string callerid;

        public ProductPage()
        {
            InitializeComponent();
            this.app = SQLtoolboxApplication.Instance;
            // An ID of -1 makes UpdateControls return early until ProductId is set.
            product = new ToolboxProduct(-1);
            currentScreenshot = 0;
            // Array slot i must match the index passed by screenshotPanel(i+1)_Click, since both
            // SelectScreenshot and UpdateScreenshot index into it.
            screenshotPanels = new Infragistics.Win.Misc.UltraButton[5];
            screenshotPanels[0] = screenshotPanel1;
            screenshotPanels[1] = screenshotPanel2;
            screenshotPanels[2] = screenshotPanel3;
            screenshotPanels[3] = screenshotPanel4;
            screenshotPanels[4] = screenshotPanel5;

            app.OnMetadataRefreshed += new EventHandler(Application_OnMetadataRefreshed);
            app.OnInstallStatusChanged += new EventHandler<InstallInfo>(Application_OnInstallStatusChanged);
            progressBar.OnRetryCanceled += new EventHandler(progressBar_OnRetryCanceled);

        }

        void Application_OnMetadataRefreshed(object sender, EventArgs e)
        {
            InvokeUpdate(UpdateControls);
        }

        void Application_OnInstallStatusChanged(object sender, InstallInfo e)
        {
            // A status event for any other product clears the field, so this page's bar hides when
            // another product's operation reports progress.
            if (e.Product.ID != product.ID)
            {
                installInfo = null;
            }
            else
            {
                installInfo = e;
            }

            if (this.InvokeRequired)
            {
                // BeginInvoke queues UpdateProgress without waiting; it reads the field when it
                // runs, not when the event fired.
                this.BeginInvoke(new MethodInvoker(UpdateProgress));
            }
            else
            {
                UpdateProgress();
            }

        }
        
        void progressBar_OnRetryCanceled(object sender, EventArgs e)
        {
            installInfo = null;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(UpdateProgress));
            }
            else
            {
                UpdateProgress();
            }

        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            //set up element for global install, clear out cart, add this package, then set us in install mode.
            app.ClearCart();
            // The cart is emptied first so only this product is installed.
            app.AddProductToCart(product.ID);
            app.InstallProductsInCart();

        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            //set up element for global download, clear out cart, add this package, then set us in download mode.
            app.ClearCart();
            app.AddProductToCart(product.ID);
            app.DownloadProductsInCart();

        }

        private void btnPurchase_Click(object sender, EventArgs e)
        {
            Helper.WebBrowserHelper.OpenUrl(SQLtoolboxApplication.Instance.PurchaseURL);

        }

        private void linkBack_Click(object sender, EventArgs e)
        {

            // Passes backView so the Tools page can reopen the view the user came from.
            app.NotifyToolsPageChangeRequest(0, backView);

        }

        private void screenshotPanel1_Click(object sender, EventArgs e)
        {
            SelectScreenshot(0);
        }

        private void screenshotPanel2_Click(object sender, EventArgs e)
        {
            SelectScreenshot(1);
        }

        private void screenshotPanel3_Click(object sender, EventArgs e)
        {
            SelectScreenshot(2);
        }

        private void screenshotPanel4_Click(object sender, EventArgs e)
        {
            SelectScreenshot(3);
        }

        private void screenshotPanel5_Click(object sender, EventArgs e)
        {
            SelectScreenshot(4);
        }

        private void pnlVideo_Click(object sender, EventArgs e)
        {
            string url = product.VideoURL;
            // The button is also hidden by UpdateControls when the URL is empty, so this only
            // guards a click on a stale state.
            if (string.IsNullOrEmpty(url))
                return;
            Helper.WebBrowserHelper.OpenUrl(url);
        }

        private void ProductPage_VisibleChanged(object sender, EventArgs e)
        {
            // Work is done only when the page becomes visible, not when it is hidden.
            if (!this.Visible) return;
            // Uses backView's string form, so the link reads e.g. " Back to " followed by that
            // view's name.
            this.linkBack.Text = " Back to " + this.backView;
            InvokeUpdate(UpdateControls);
            // Runs after the refresh so the preview and arrow reset to the first thumbnail. If
            // that image is not loaded yet, UpdateScreenshot fills the preview when it arrives.
            SelectScreenshot(0);
        }

        /// <summary>
        /// Updates all controls (assumed to be called on correct thread)
        /// </summary>
        protected override void UpdateControls()
        {
            if (product.ID < 0)
                return;
            this.UpdateButtons();
            
            lblProductName.Text = product.ProductName;
            lblReleased.Text = string.Format("Release Date: {0}", product.ReleaseDate.ToShortDateString());
            lblVersion.Text = string.Format("Version: {0}", product.Version.ToString());
            lblInstallSize.Text = string.Format("Install Size: {0} MB", Helper.CultureHelper.DoubleInCurrentCulture(product.InstallSize));
            // Whatever GetImage returns is shown at once; HandleIconCallback can replace it when
            // the image is delivered later.
            productIcon.BackgroundImage = app.GetImage(callerid, product.IconURL64, HandleIconCallback);

            string[] screenshots = product.ScreenshotURLs;
            for (int i = 0; i < screenshotPanels.Length; i++)
            {
                // Panel i is shown only when there are at least i+1 URLs. For example, 3 URLs show
                // panels 0 to 2 and hide 3 and 4; URLs past the fifth are ignored.
                screenshotPanels[i].Visible = (screenshots.Length >= (i + 1));
                if (screenshotPanels[i].Visible)
                    screenshotPanels[i].Appearance.ImageBackground = app.GetImage(callerid + ":" + i, screenshots[i], HandleScreenshotCallback, SQLtoolboxApplication.ImageType.Screenshot);
            }            
            pnlVideo.Visible = !string.IsNullOrEmpty(product.VideoURL);
            lblVideo.Visible = pnlVideo.Visible;
           
            flowLayoutPanel1.SuspendLayout();
            // Disposing removes each label from the panel, so the loop runs from the end to keep
            // the remaining indexes valid. Clear then empties anything left. Without Dispose, the
            // labels from every refresh would keep their window handles.
            for (int i = flowLayoutPanel1.Controls.Count - 1; i >= 0; i--)
            {
                flowLayoutPanel1.Controls[i].Dispose();
            }
            flowLayoutPanel1.Controls.Clear();

            // The column is stacked top-down in this order: long description, spacer, Features
            // header, each feature as "+ text" followed by a blank spacer, then Requirements the
            // same way, then the mail link, a spacer and the doc link.
            AddAppDescriptionText(product.DescriptionLong);
            AddAppDescriptionText(" ");
            AddAppDescriptionHeader("Features");
            string[] features = product.Features;
            foreach(string feature in features)
            {
                AddAppDescriptionText(string.Format("+ {0}", feature));
                AddAppDescriptionText(" ");
            }
            AddAppDescriptionHeader("Requirements");
            string[] requirements = product.Requirements;
            foreach (string req in requirements)
            {
                AddAppDescriptionText(string.Format("+ {0}", req));
                AddAppDescriptionText(" ");
            }
            
            AddMailTo();
            AddAppDescriptionText(" ");
            AddDocLink();
            
            // Pairs with the SuspendLayout above, so the column is laid out once after all labels
            // are added.
            flowLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// Updates all buttons based on product state and application state.
        /// </summary>
        private void UpdateButtons()
        {
            // Both buttons are disabled while any download or install is running. Install is also
            // disabled when the product is already installed and up to date.
            bool downloadEnabled = !(app.Downloading || app.Installing);
            bool installEnabled = (product.InstalledState != ProductInstalledState.InstalledUpToDate) && !(app.Installing || app.Downloading);
            SetButtonState(btnDownload, downloadEnabled);
            SetButtonState(btnInstall, installEnabled);
        }

        /// <summary>
        /// Updates the progress bar presentation
        /// </summary>
        void UpdateProgress()
        {
            // Status events may replace the field from another thread meanwhile, so one read of
            // it is used throughout.
            InstallInfo installInfo = this.installInfo;
            progressBar.InstallInfo = installInfo;

            // The bar and the size label sit at nearly the same spot, so exactly one of them is
            // visible at a time.
            if (installInfo == null || installInfo.Phase == InstallPhase.Ready)
            {
                lblInstallSize.Visible = true;
                progressBar.Visible = false;
                progressBar.Reset();
                
            }
            else
            {
                lblInstallSize.Visible = false;
                progressBar.Visible = true;

                // Only the text changes here; the bar keeps its last progress value.
                if (installInfo.Phase == InstallPhase.DownloadComplete)
                {
                    progressBar.MyText = "Download Complete";
                }
                else if (installInfo.Phase == InstallPhase.InstallComplete)
                {
                    progressBar.MyText = "Install Complete";
                    progressBar.Progress = installInfo.Progress;
                }
                else if (installInfo.Phase == InstallPhase.Error)
                {

                    // IsError stays true until a later in-progress status reaches the branch
                    // below, which sets it false.
                    progressBar.ErrorMessage = "The following error was encountered during the operation: " + installInfo.Exception.Message;
                    progressBar.IsError = true;

                }
                else
                {
                    progressBar.IsError = false;
                    progressBar.Progress = installInfo.Progress;

                    if (!string.IsNullOrEmpty(installInfo.ProgressText))
                    {
                        string text = installInfo.ProgressText;
                        // This keeps the text at 30 characters. A 35-character text becomes its
                        // first 27 characters plus "...", and a 12-character text is padded with
                        // 18 spaces.
                        if (text.Length > 30)
                        {
                            text = text.Substring(0, 27) + "...";
                        }
                        else
                            text = text.PadRight(30);
                        progressBar.MyText = text;
                    }
                    else
                        progressBar.MyText = installInfo.Phase.ToString();
                }
            }

            // Runs on every status change because app.Downloading and app.Installing may have
            // changed with it.
            UpdateButtons();
        }


        /// <summary>
        /// Adds a description as typical label
        /// </summary>
        private void AddAppDescriptionText(string text)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.TextAlign = ContentAlignment.TopLeft;
            label.Font = new System.Drawing.Font("Arial", 9F);
            label.Margin = new Padding(0);
            // Capping the width at the panel's width makes the auto-sized label wrap long text
            // instead of widening past the column.
            label.MaximumSize = new System.Drawing.Size(flowLayoutPanel1.Width, 1000);
            label.Text = text;
            flowLayoutPanel1.Controls.Add(label);
        }

        /// <summary>
        /// Adds a description as a header
        /// </summary>
        private void AddAppDescriptionHeader(string text)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = text;
            label.Font = new System.Drawing.Font("Arial", 10F, FontStyle.Bold);
            // The 5-pixel bottom margin separates the header from the first item under it.
            label.Margin = new Padding(0, 0, 0, 5);
            flowLayoutPanel1.Controls.Add(label);
        }

        /// <summary>
        /// Adds a mailto: link for the product
        /// </summary>
        private void AddMailTo()
        {
            ProductPageMailto p = new ProductPageMailto(product.ID);
            p.Margin = new Padding(0, 0, 5, 0);
            flowLayoutPanel1.Controls.Add(p);
        }

        /// <summary>
        /// Adds a link to the online product documentation
        /// </summary>
        private void AddDocLink()
        {
            ProductPageDocLink link = new ProductPageDocLink(product.ID);
            link.Margin = new Padding(0, 0, 5, 0);
            flowLayoutPanel1.Controls.Add(link);
        }

        /// <summary>
        /// Callback for icon image (assumed to call back on bg thread)
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="image"></param>
        private void HandleIconCallback(string cid, Image image)
        {
            //Update on UI thread
            InvokeImageCallback(UpdateIcon, cid, image);
        }


        /// <summary>
        /// Callback for screenshot image (assumed to call back on bg thread)
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="image"></param>
        private void HandleScreenshotCallback(string cid, Image image)
        {
            //Update on UI thread
            InvokeImageCallback(UpdateScreenshot, cid, image);
        }

        /// <summary>
        /// Updates icon on correct thread.
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="image"></param>
        private void UpdateIcon(string cid, Image image)
        {
            // This replaces the icon UpdateControls set from GetImage's immediate result.
            productIcon.BackgroundImage = image;
        }

        /// <summary>
        /// Updates screenshot on correct thread.
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="image"></param>
        private void UpdateScreenshot(string cid, Image image)
        {
            // "ProductPage42:3" splits into "ProductPage42" and "3", giving index 3.
            string[] elements = cid.Split(new char[] { ':' });
            int screenshotIndex = int.Parse(elements[1]);

            // The thumbnail always takes the new image. The large preview is rescaled only when
            // this thumbnail is the selected one.
            screenshotPanels[screenshotIndex].Appearance.ImageBackground = image;

            //if this is the currently selected screenshot, update the large preview

            if (this.currentScreenshot == screenshotIndex)
            {
                //show full size image as the preview image
                mainscreenshot.Appearance.Image = Helper.GraphicsHelper.ScaleImageToFixedSize(screenshotPanels[this.currentScreenshot].Appearance.ImageBackground, mainscreenshot.Width, mainscreenshot.Height);
                
            }
        }

        /// <summary>
        /// Selects a screenshot and displays a preview of it
        /// </summary>
        /// <param name="screenshotidx"></param>
        private void SelectScreenshot(int screenshotidx)
        {
            // The preview is scaled from the thumbnail's stored image to mainscreenshot's size,
            // 460 by 351 in the designer.
            this.currentScreenshot = screenshotidx;

            //show full size image as the preview image
            mainscreenshot.Appearance.Image = Helper.GraphicsHelper.ScaleImageToFixedSize(screenshotPanels[this.currentScreenshot].Appearance.ImageBackground,mainscreenshot.Width,mainscreenshot.Height);
                
            // Thumbnails are 48 wide and the arrow 16 wide, so adding 16 centres the arrow: (48 -
            // 16) / 2 = 16. For example, the first thumbnail at 90 puts the arrow at 106.
            currentScreenshotIndicator.Left = screenshotPanels[currentScreenshot].Left + 16;
        }

        /// <summary>
        /// Sets enabled/disabled state for a button
        /// </summary>
        /// <param name="button"></param>
        /// <param name="enabled"></param>
        private void SetButtonState(Infragistics.Win.Misc.UltraButton button, bool enabled)
        {
            button.Enabled = enabled;
            // Looks up the "normal" and "disabled" appearances by the names they were given when
            // created in InitializeComponent.
            button.Appearance = enabled ? button.Appearances["normal"] : button.Appearances["disabled"];
        }

        private void mainscreenshot_Click(object sender, EventArgs e)
        {
            // Opens a borderless modal window at the image's own size, centred on the parent.
            // Clicking it closes it, and the using block disposes the form after ShowDialog
            // returns.
            using (Form popup = new Form())
            {
                popup.ShowInTaskbar = false;
                popup.ShowIcon = false;
                popup.StartPosition = FormStartPosition.CenterParent;
                popup.FormBorderStyle = FormBorderStyle.None;
                popup.SizeGripStyle = SizeGripStyle.Hide;
                popup.Cursor = Cursors.Hand;
                System.Drawing.Image image = screenshotPanels[currentScreenshot].Appearance.ImageBackground;
                // If the selected thumbnail has no image yet, nothing is shown. The form is still
                // disposed because the return is inside the using block.
                if (image == null)
                    return;
                popup.Width = image.Width;
                popup.Height = image.Height;
                popup.BackgroundImageLayout = ImageLayout.None;
                popup.BackgroundImage = image;
                popup.Click += (sender2, e2) => { popup.Close(); };
                popup.ShowDialog(this);
            }
        }
    }
}
