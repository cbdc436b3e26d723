using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Melretro.SQLtoolbox.DesktopClient.Dialogs;
using Melretro.SQLtoolbox.DesktopClient.Helper;
using Melretro.SQLtoolbox.DesktopClient.Properties;
using TracerX;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// The application core: the catalogue's metadata, the products' installed state, the cart,
    /// the image cache, downloads and installs, and the events the windows follow.
    /// </summary>
    public class SQLtoolboxApplication
    {
        #region Types

        /// <summary>
        /// Kind of image requested from the image cache; it decides the default image.
        /// </summary>
        public enum ImageType
        {
            Icon,
            Screenshot
        }

        #endregion

        #region Fields

        private static readonly Logger Log = Logger.GetLogger("SQLtoolboxApplication");
        private static readonly SQLtoolboxApplication instance = new SQLtoolboxApplication();

        private const string ProductNameKeyPrefix = "appdata.productname.";
        private const string ProductsRegistryPath = @"Software\Melretro\SQLtoolbox\Products";

        private readonly Dictionary<string, string> metadata = new Dictionary<string, string>();
        private readonly List<int> cart = new List<int>();
        private readonly Dictionary<string, ImageCacheData> imageCache = new Dictionary<string, ImageCacheData>();

        private readonly string downloadPath;
        private readonly string installPath;
        private volatile bool installing;
        private volatile bool downloading;

        #endregion

        #region Events

        public event EventHandler OnMetadataRefreshed;
        public event EventHandler OnLocalInstalledStateChanged;
        public event EventHandler<InstallInfo> OnInstallStatusChanged;
        public event EventHandler<InstallInfo> OnInstallCompleted;
        public event EventHandler<ProductCartStateChangeArgs> OnCartChanged;
        public event EventHandler<ToolsPageChangedEventArgs> OnToolsPageChangeRequested;
        public event EventHandler<NotificationEventArgs> OnNotificationRequested;

        #endregion

        #region Construction

        private SQLtoolboxApplication()
        {
            this.BaseURL = ConfigurationManager.AppSettings["BaseURL"];
            this.PurchaseURL = ConfigurationManager.AppSettings["PurchaseURL"];
            this.downloadPath = ConfigurationManager.AppSettings["DownloadPath"];
            this.installPath = ConfigurationManager.AppSettings["InstallPath"];
        }

        /// <summary>
        /// The one application object.
        /// </summary>
        public static SQLtoolboxApplication Instance
        {
            get { return instance; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The main window; owner of the application's dialogs.
        /// </summary>
        public MainForm MainForm { get; set; }

        /// <summary>
        /// Address of the catalogue server; relative catalogue URLs resolve against it.
        /// </summary>
        public string BaseURL { get; private set; }

        public string PurchaseURL { get; private set; }

        /// <summary>
        /// True while an install operation runs.
        /// </summary>
        public bool Installing
        {
            get { return this.installing; }
        }

        /// <summary>
        /// True while a download-only operation runs.
        /// </summary>
        public bool Downloading
        {
            get { return this.downloading; }
        }

        #endregion

        #region Metadata

        /// <summary>
        /// Reads the catalogue from the server and merges it into the metadata, then raises
        /// OnMetadataRefreshed and the notifications for new products and updates.
        /// </summary>
        public void RefreshMetadata()
        {
            string url = String.Format("{0}/metadata.txt", this.BaseURL);
            try
            {
                string text;
                using (WebClient client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    text = client.DownloadString(url);
                }
                Dictionary<string, string> parsed = ParseMetadata(text);
                lock (this.metadata)
                {
                    DictionaryHelper.CopyTo(parsed, this.metadata);
                }
            }
            catch (Exception ex)
            {
                string message = String.Format("The catalogue could not be read from {0}.", url);
                Log.Error(message, ex);
                this.ShowError(message, ex);
                return;
            }

            Raise(this.OnMetadataRefreshed, EventArgs.Empty);
            if (this.GetProducts(ProductCategory.New).Count > 0)
            {
                Raise(this.OnNotificationRequested, new NotificationEventArgs(ProductNotificationType.NewProducts));
            }
            if (this.GetProducts(ProductInstalledState.InstalledOutOfDate).Count > 0)
            {
                Raise(this.OnNotificationRequested, new NotificationEventArgs(ProductNotificationType.Updates));
            }
        }

        /// <summary>
        /// Parses the catalogue: one key=value a line, split at the first '='; blank lines and
        /// lines starting with '#' are skipped.
        /// </summary>
        public static Dictionary<string, string> ParseMetadata(string text)
        {
            Dictionary<string, string> parsed = new Dictionary<string, string>();
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                int separator = line.IndexOf('=');
                if (line.Trim().Length == 0 || line.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                DictionaryHelper.Set(parsed, line.Substring(0, separator).Trim(), line.Substring(separator + 1));
            }
            return parsed;
        }

        /// <summary>
        /// Gets a metadata value as T; a missing key gives default(T).
        /// </summary>
        public T GetMetadataProperty<T>(string key)
        {
            lock (this.metadata)
            {
                return DictionaryHelper.Get<string, T>(this.metadata, key);
            }
        }

        #endregion

        #region Products

        /// <summary>
        /// Gets the products of a category, by ascending ID.
        /// </summary>
        public List<ToolboxProduct> GetProducts(ProductCategory category)
        {
            return this.GetAllProducts().FindAll(p => p.ProductCategory == category);
        }

        /// <summary>
        /// Gets the products in an installed state, by ascending ID.
        /// </summary>
        public List<ToolboxProduct> GetProducts(ProductInstalledState state)
        {
            return this.GetAllProducts().FindAll(p => p.InstalledState == state);
        }

        /// <summary>
        /// Compares the installed product, found by its install name in the Uninstall hive, with
        /// the version recorded at install.
        /// </summary>
        public ProductInstalledState QueryProductState(ToolboxProduct product)
        {
            if (!RegistryHelper.ExistsInUninstallHive("DisplayName", product.ProductNameInstall))
            {
                return ProductInstalledState.Uninstalled;
            }
            string installedVersion = RegistryHelper.GetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, ProductsRegistryPath, product.ID.ToString());
            if (installedVersion == product.Version.ToString())
            {
                return ProductInstalledState.InstalledUpToDate;
            }
            return ProductInstalledState.InstalledOutOfDate;
        }

        /// <summary>
        /// Every appdata.productname.&lt;id&gt; key makes a product.
        /// </summary>
        private List<ToolboxProduct> GetAllProducts()
        {
            List<int> ids = new List<int>();
            lock (this.metadata)
            {
                foreach (string key in this.metadata.Keys)
                {
                    int id;
                    if (key.StartsWith(ProductNameKeyPrefix) && Int32.TryParse(key.Substring(ProductNameKeyPrefix.Length), out id))
                    {
                        ids.Add(id);
                    }
                }
            }
            ids.Sort();
            return ids.ConvertAll(id => new ToolboxProduct(id));
        }

        #endregion

        #region Cart

        public void AddProductToCart(int productId)
        {
            lock (this.cart)
            {
                if (this.cart.Contains(productId))
                {
                    return;
                }
                this.cart.Add(productId);
            }
            Raise(this.OnCartChanged, new ProductCartStateChangeArgs(productId, true));
        }

        public void RemoveProductFromCart(int productId)
        {
            lock (this.cart)
            {
                if (!this.cart.Remove(productId))
                {
                    return;
                }
            }
            Raise(this.OnCartChanged, new ProductCartStateChangeArgs(productId, false));
        }

        public void ClearCart()
        {
            List<int> removed;
            lock (this.cart)
            {
                removed = new List<int>(this.cart);
                this.cart.Clear();
            }
            foreach (int productId in removed)
            {
                Raise(this.OnCartChanged, new ProductCartStateChangeArgs(productId, false));
            }
        }

        #endregion

        #region Download and install

        /// <summary>
        /// Downloads the products in the cart without installing them.
        /// </summary>
        public void DownloadProductsInCart()
        {
            this.StartOperation(false);
        }

        /// <summary>
        /// Downloads and installs the products in the cart.
        /// </summary>
        public void InstallProductsInCart()
        {
            this.StartOperation(true);
        }

        /// <summary>
        /// Sets up the cart's downloads (and installs) and runs them on a background thread.
        /// </summary>
        private void StartOperation(bool install)
        {
            List<ToolboxProduct> products;
            lock (this.cart)
            {
                products = this.cart.ConvertAll(id => new ToolboxProduct(id));
            }
            InstallSettings settings = new InstallSettings(products);
            if (install && !UACHelper.HandleUAC(this.MainForm, "Installing tools needs administrator rights. SQLtoolbox will restart as an administrator."))
            {
                settings.SetInstallPhase(InstallPhase.InstallCanceled);
                this.FinishOperation(settings);
                return;
            }
            if (install && this.MainForm.IsDisposed)
            {
                // HandleUAC closed the window and started a copy as an administrator, which
                // takes over; this copy ends.
                return;
            }

            settings.DownloadPath = this.downloadPath;
            settings.InstallPath = install ? this.installPath : String.Empty;
            try
            {
                settings.CpuFamily = WmiHelper.GetWindowsCpuFamily(Environment.MachineName);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to read the CPU family; x86 is kept.", ex);
            }

            this.installing = install;
            this.downloading = !install;
            settings.DownloadThread = ThreadHelper.StartBackground("@" + (install ? "Install" : "Download"), () => this.RunOperation(settings));
        }

        /// <summary>
        /// Downloads every product, then, for an install, installs those downloaded.
        /// </summary>
        private void RunOperation(InstallSettings settings)
        {
            foreach (int productId in settings.ProductIds)
            {
                this.Download(settings, settings[productId]);
            }
            if (!String.IsNullOrEmpty(settings.InstallPath) && settings.AtLeastOneNonError)
            {
                foreach (int productId in settings.ProductIds)
                {
                    InstallInfo info = settings[productId];
                    if (info.Phase == InstallPhase.DownloadComplete && !info.Product.IsDownloadOnly)
                    {
                        this.Install(settings, info);
                    }
                }
            }
            this.FinishOperation(settings);
        }

        /// <summary>
        /// Downloads the product's package into the download path, with its progress.
        /// </summary>
        private void Download(InstallSettings settings, InstallInfo info)
        {
            info.Phase = InstallPhase.Downloading;
            info.Progress = 0;
            this.RaiseStatus(info);
            try
            {
                string url = info.GetMsiUrl(settings.CpuFamily);
                Directory.CreateDirectory(settings.DownloadPath);
                info.LocalMsiFilename = Path.Combine(settings.DownloadPath, Path.GetFileName(new Uri(url).LocalPath));
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (Stream output = File.Create(info.LocalMsiFilename))
                {
                    byte[] buffer = new byte[8192];
                    long done = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        if (response.ContentLength > 0)
                        {
                            info.Progress = (int)(done * 100 / response.ContentLength);
                            this.RaiseStatus(info);
                        }
                    }
                }
                info.Progress = 100;
                info.Phase = InstallPhase.DownloadComplete;
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("Failed to download {0}.", info.Product.ProductName), ex);
                info.Phase = InstallPhase.Error;
                info.Exception = ex;
            }
            this.RaiseStatus(info);
        }

        /// <summary>
        /// Installs a downloaded product through Windows Installer; a completed install records
        /// its version.
        /// </summary>
        private void Install(InstallSettings settings, InstallInfo info)
        {
            info.Phase = InstallPhase.Installing;
            info.Progress = 0;
            info.ProgressText = String.Empty;
            this.RaiseStatus(info);
            InstallContext context = new InstallContext();
            context.Settings = settings;
            context.ProductId = info.Product.ID;
            try
            {
                uint result = new MsiInstaller(context, () => this.RaiseStatus(info)).Install();
                if (result == MsiInstaller.ResultSuccess)
                {
                    info.Phase = InstallPhase.InstallComplete;
                    info.Progress = 100;
                    RegistryHelper.SetStringValue(RegistryHelper.RegRoot.HKEY_CURRENT_USER, ProductsRegistryPath, info.Product.ID.ToString(), info.Product.Version.ToString());
                }
                else if (result == MsiInstaller.ResultUserExit)
                {
                    info.Phase = InstallPhase.InstallCanceled;
                }
                else
                {
                    throw new InvalidOperationException(String.Format("Windows Installer ended with result code {0}.", result));
                }
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("Failed to install {0}.", info.Product.ProductName), ex);
                info.Phase = InstallPhase.Error;
                info.Exception = ex;
            }
            this.RaiseStatus(info);
        }

        /// <summary>
        /// Ends an operation: the flags go down before its last events, so the windows enable
        /// their buttons again; products that did not fail leave the cart.
        /// </summary>
        private void FinishOperation(InstallSettings settings)
        {
            this.installing = false;
            this.downloading = false;
            foreach (int productId in settings.ProductIds)
            {
                InstallInfo info = settings[productId];
                this.RaiseStatus(info);
                Raise(this.OnInstallCompleted, info.Clone());
                if (info.Phase != InstallPhase.Error)
                {
                    this.RemoveProductFromCart(productId);
                }
            }
            if (!String.IsNullOrEmpty(settings.InstallPath))
            {
                Raise(this.OnLocalInstalledStateChanged, EventArgs.Empty);
            }
            Raise(this.OnInstallCompleted, (InstallInfo)null);
        }

        private void RaiseStatus(InstallInfo info)
        {
            Raise(this.OnInstallStatusChanged, info.Clone());
        }

        #endregion

        #region Images

        /// <summary>
        /// Returns the image at url when it is loaded; otherwise returns the default image and
        /// calls back under callerid once the download ends.
        /// </summary>
        public Image GetImage(string callerid, string url, ImageCacheCallback callback, ImageType type = ImageType.Icon)
        {
            Image defaultImage = type == ImageType.Screenshot ? Resources.default_screenshot : Resources.default_toolbox_icon;
            if (String.IsNullOrEmpty(url))
            {
                return defaultImage;
            }

            ImageCacheData data;
            lock (this.imageCache)
            {
                if (this.imageCache.TryGetValue(url, out data))
                {
                    if (data.Image != null)
                    {
                        return data.Image;
                    }
                    data.AddCallback(callerid, callback);
                    return defaultImage;
                }
                data = new ImageCacheData(null);
                data.AddCallback(callerid, callback);
                this.imageCache.Add(url, data);
            }
            ThreadHelper.StartBackground("@ImageDownload", () => this.DownloadImage(url, data, type));
            return defaultImage;
        }

        /// <summary>
        /// Downloads an image into its cache entry and notifies the callers. A screenshot that
        /// fails becomes screenshot_not_found; an icon that fails stays the default icon.
        /// </summary>
        private void DownloadImage(string url, ImageCacheData data, ImageType type)
        {
            Image image;
            try
            {
                using (WebClient client = new WebClient())
                {
                    image = Image.FromStream(new MemoryStream(client.DownloadData(url)));
                }
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("Failed to download image {0}.", url), ex);
                image = type == ImageType.Screenshot ? Resources.screenshot_not_found : Resources.default_toolbox_icon;
            }

            lock (this.imageCache)
            {
                data.Image = image;
                data.PrepareCallerNotifications();
            }
            data.NotifyCallers();
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Asks the main window to show a view of the tools pages.
        /// </summary>
        public void NotifyToolsPageChangeRequest(int productId, ToolsPageView view)
        {
            Raise(this.OnToolsPageChangeRequested, new ToolsPageChangedEventArgs(productId, view));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shows an error dialog on the main window's thread, or directly when there is no window.
        /// </summary>
        private void ShowError(string text, Exception ex)
        {
            MainForm form = this.MainForm;
            if (form != null && form.IsHandleCreated && form.InvokeRequired)
            {
                form.BeginInvoke(new MethodInvoker(() => ApplicationMessageBox.ShowError(form, text, ex)));
            }
            else
            {
                ApplicationMessageBox.ShowError(form, text, ex);
            }
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
