using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using TracerX;
using Melretro.SQLtoolbox.DesktopClient.Helper;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Class to contain and manage all necessary parameters for performing  MSI installs.
    /// </summary>
    public class InstallSettings
    {
        #region Public Methods

        /// <summary>
        /// Default Constructor
        /// </summary>
        public InstallSettings()
        {
            installs = new Dictionary<int, InstallInfo>();
            // The default CPU family is x86 until CpuFamily is set.
            cpuFamily = WmiHelper.CpuFamily.x86;
        }

        /// <summary>
        /// Simple setup constructor with default install and download settings. No callbacks.
        /// </summary>
        /// <param name="products">A list of products for install.</param>
        public InstallSettings(IList<ToolboxProduct> products)
        {
            installs = new Dictionary<int, InstallInfo>();
            cpuFamily = WmiHelper.CpuFamily.x86;
            AddProducts(products);
        }

        /// <summary>
        /// Add a list of products to be installed.
        /// </summary>
        /// <param name="products">List of products to add to this install.</param>
        public void AddProducts(IList<ToolboxProduct> products)
        {
            foreach (ToolboxProduct product in products)
            {
                AddProduct(product);               
            }
        }

        /// <summary>
        /// Add a product to be installed.
        /// </summary>
        /// <param name="product">A product to add to this install.</param>
        public void AddProduct(ToolboxProduct product)
        {
            // Keyed by product ID, so adding the same product twice keeps the first entry.
            if (!installs.ContainsKey(product.ID))
            {
                installs.Add(product.ID, new InstallInfo(product, this));
            }
        }

        /// <summary>
        /// Set the InstallPhase of all currently staged installs.
        /// </summary>
        public void SetInstallPhase(InstallPhase phase)
        {
            foreach (int productId in installs.Keys)
            {
                // Iterates keys while only changing InstallInfo fields, so the dictionary itself
                // is not modified.
                SetInstallPhase(productId, phase);
            }
        }
        /// <summary>
        /// Set the InstallPhase of a single install.
        /// </summary>
        /// <param name="productid">The productId of the install to change.</param>
        /// <param name="phase">The phase to set it to.</param>
        public void SetInstallPhase(int productid, InstallPhase phase)
        {
            // Unknown product IDs are ignored silently.
            if (installs.ContainsKey(productid))
            {
                installs[productid].Phase = phase;
            }

        }
        #endregion

        #region Public Properties

        public WmiHelper.CpuFamily CpuFamily
        {
            get { return cpuFamily; }
            set { cpuFamily = value; }
        }

        /// <summary>
        /// Gets or sets the thread performing the downloads.
        /// </summary>
        public Thread DownloadThread
        {
            get { return downloadThread; }
            set { downloadThread = value; }
        }

        /// <summary>
        /// Returns null rather than throwing for a product ID that is not staged.
        /// </summary>
        public InstallInfo this[int key]
        {
            get
            {
                if (installs.ContainsKey(key))
                {
                    return installs[key];
                }
                else
                {
                    return null;
                }
            }
        }

        public IList<int> ProductIds
        {
            get
            {
                List<int> list = new List<int>();

                foreach (int id in this.installs.Keys)
                {
                    list.Add(id);
                }

                // A new read-only snapshot each call, so later additions do not show up in it.
                return list.AsReadOnly();
            }
        }

        public IList<ToolboxProduct> Products
        {
            get
            {
                List<ToolboxProduct> list = new List<ToolboxProduct>();

                foreach (int id in this.installs.Keys)
                {
                    list.Add(this.installs[id].Product);
                }
                
                return list.AsReadOnly();
            }
        }

        public string InstallPath
        {
            get { return installPath; }
            set { installPath = value; }
        }

        public string DownloadPath
        {
            get { return downloadPath; }
            set { downloadPath = value; }
        }


        /// <summary>
        /// Provide true if any InstallPhase is non Error.
        /// </summary>
        public Boolean AtLeastOneNonError
        {
            get
            {
                // An empty set of installs returns false.
                foreach (int id in this.installs.Keys)
                {
                    if (this.installs[id].Phase != InstallPhase.Error)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region Private Fields

        private Thread downloadThread;
        private WmiHelper.CpuFamily cpuFamily;
        private String downloadPath;
        private String installPath;
        private Dictionary<int, InstallInfo> installs;

        #endregion
    }

    /// <summary>
    /// Stores information about an MSI install for a single product.
    /// </summary>
    public class InstallInfo : EventArgs
    {
        #region Public Fields

        public ToolboxProduct Product;
        private InstallSettings settings;

        public InstallPhase Phase;
        public int Progress;
        public Exception Exception;

        private String progressText;
        public String LocalMsiFilename;

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="product">The product represented by this install.</param>
        /// <param name="settings">The parent setting object for this install.</param>
        public InstallInfo(ToolboxProduct product, InstallSettings settings)
        {
            this.Product = product;
            this.settings = settings;
            this.progressText = String.Empty;
        } 

        #endregion


        #region Public Properties

        public String ProgressText
        {
            get { return this.progressText; }
            set { this.progressText = value; }
        }

        public Boolean IsDownloadOnly
        {
            // With no install path set, every install in these settings counts as download only.
            get { return String.IsNullOrEmpty(settings.InstallPath); }
        }

        #endregion

        #region Public Methods

        public String GetMsiUrl(WmiHelper.CpuFamily cpu)
        {
            if (cpu == WmiHelper.CpuFamily.x86)
            {
                return Product.DownloadURLx86;
            }
            else if (cpu == WmiHelper.CpuFamily.x64)
            {
                // 64-bit machines fall back to the x86 package when no x64 URL exists.
                if (!String.IsNullOrEmpty(Product.DownloadURLx64))
                {
                    return Product.DownloadURLx64;
                }
                return Product.DownloadURLx86;
            }
            else if (cpu == WmiHelper.CpuFamily.ia64)
            {
                if (!String.IsNullOrEmpty(Product.DownloadURLia64))
                {
                    return Product.DownloadURLia64;
                }
                return Product.DownloadURLx86;
            }
            
            // Any other CPU family gets an empty URL.
            return String.Empty;
        }


        /// <summary>
        /// Clone this install instance.
        /// </summary>
        /// <returns>A cloned InstallInfo instance.</returns>
        public InstallInfo Clone()
        {
            // Product and settings are shared with the original, not copied; only the per-install
            // state fields are duplicated.
            return new InstallInfo(Product, this.settings)
            {
                Phase = this.Phase,
                Progress = this.Progress,
                Exception = this.Exception,
                progressText = this.progressText,
                LocalMsiFilename = this.LocalMsiFilename
            }; 
        }
        #endregion
    }
}
