using System;
using System.Collections.Generic;
using System.Text;
using TracerX;
using Melretro.SQLtoolbox.DesktopClient.Helper;

namespace Melretro.SQLtoolbox.DesktopClient
{
    #region ToolboxProduct class

    /// <summary>
    /// Represents all the metadata for a single product. Data is queried from the central Metadata object.
    /// </summary>
    public class ToolboxProduct
    {
        /// <summary>
        /// Shared by all instances, so every product logs under the same "ToolboxProduct" logger
        /// name.
        /// </summary>
        private static Logger Log = Logger.GetLogger("ToolboxProduct");
        private SQLtoolboxApplication app;
        /// <summary>
        /// Starts at -1 until a real ProductId is given; every metadata key is built from this
        /// value.
        /// </summary>
        private Int32 id = -1;
 
        /// <summary>
        /// ToolboxProduct constructor.
        /// </summary>
        /// <param name="id">ProductId for this product.</param>
        public ToolboxProduct(Int32 id)
        {
            this.id = id;
            // Captures the application singleton once; all metadata, state and base URL lookups go
            // through it.
            this.app = SQLtoolboxApplication.Instance;
        }

        #region Object properties

        /// <summary>
        /// ProductId property.
        /// </summary>
        public Int32 ID
        {
            get { return id; }
            // Changing the ID after construction makes every later property read a different
            // product's metadata, and changes equality and the hash code, so do not change it
            // while the product is a dictionary key.
            set { id = value; }
        } 

        #endregion


        #region Metadata properties

        /// <summary>
        /// Gets the official product name.
        /// </summary>
        public String ProductName
        {
            // Key is built by GetKey, so "appdata.productname.{0}" becomes "appdata.productname.7"
            // for ID 7.
            get { return app.GetMetadataProperty<String>(GetKey("appdata.productname.{0}")); }
        }

        /// <summary>
        /// Gets an alternate name for use by doc widgets. If this is not set, the official product name is returned instead.
        /// </summary>
        public String ProductNameInstall
        {
            get 
            { 
                String productname = app.GetMetadataProperty<String>(GetKey("appdata.productnameinstall.{0}")); 
                // Null and empty both fall back, so an empty alternate name can never hide the
                // official name.
                if (String.IsNullOrEmpty(productname))
                {
                    return ProductName;
                }
                return productname;
            }
        }

        /// <summary>
        /// Gets the short description of this product.
        /// </summary>
        public String DescriptionShort
        {
            get { return app.GetMetadataProperty<String>(GetKey("appdata.productdescriptionshort.{0}")); }
        }

        /// <summary>
        /// Gets the long description of this product.
        /// </summary>
         public String DescriptionLong
        {
            get { return app.GetMetadataProperty<String>(GetKey("appdata.productdescriptionlong.{0}")); }
        }

        /// <summary>
        /// Gets the version of this product that is available for download.
        /// </summary>
        public Version Version
        {
            get 
            { 
                String version = app.GetMetadataProperty<String>(GetKey("appdata.version.{0}"));
                if (String.IsNullOrEmpty(version))
                {
                    return new Version("0.0.0.0");
                }
                // Any other malformed text still throws from the Version constructor.
                return new Version(version);
            }
        }

        /// <summary>
        /// Gets whether this product is new.
        /// </summary>
        public Boolean IsNew
        {
            get { return app.GetMetadataProperty<Boolean>(GetKey("appdata.isnew.{0}")); }
        }

        /// <summary>
        /// Gets whether this product is only available as a free download, with no installation feature.
        /// </summary>
        public Boolean IsDownloadOnly
        {
            get { return app.GetMetadataProperty<Boolean>(GetKey("appdata.isdownloadonly.{0}")); }
        }

        #endregion


        #region UI Metadata properties

        /// <summary>
        /// Gets whether this product is available for download or has been installed (may or may not be up to date).
        /// If ProductState is Uninstalled, then:
        ///     If product is New, then category is New.
        ///     Otherwise, it's categorized as "Available".
        /// Any other ProductState is categorized as "Installed".
        /// </summary>
        public ProductCategory ProductCategory
        {
            get
            {
                // Read once into a local because InstalledState queries the application on every
                // access.
                ProductInstalledState state = this.InstalledState;
                if (state == ProductInstalledState.Uninstalled)
                {
                    // IsNew only matters for uninstalled products; an installed product that is
                    // also new is still Installed.
                    if (IsNew)
                    {
                        return ProductCategory.New;
                    }
                    return ProductCategory.Available;
                }
                return ProductCategory.Installed;
            }
        }

        /// <summary>
        /// Gets the install state of the current installed version (if any) of the product compared to the version available for download.
        /// </summary>
        public ProductInstalledState InstalledState
        {
            // Not cached; each read asks the application again, so the result can change between
            // reads.
            get { return this.app.QueryProductState(this); }
        }

        #endregion


        #region Image, Link, Etc. properties

        /// <summary>
        /// Get the URL of the x86 icon for this product.
        /// </summary>
        public String IconURL
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.producticonurl.{0}"))); }
        }

        /// <summary>
        /// Get the URL of the x64 icon for this product.
        /// </summary>
        public String IconURL64
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.producticonurl-64.{0}"))); }
        }

        /// <summary>
        /// Gets the list of CPU types that can run the installed version of this product.
        /// </summary>
        public IList<WmiHelper.CpuFamily> SupportedCpus
        {
            get
            {
                // Order is always x86, x64, ia64, and a CPU is listed only when its download URL
                // is non-empty.
                List<WmiHelper.CpuFamily> cpus = new List<WmiHelper.CpuFamily>();
                if (!String.IsNullOrEmpty(this.DownloadURLx86))
                {
                    cpus.Add(WmiHelper.CpuFamily.x86);
                }
                if (!String.IsNullOrEmpty(this.DownloadURLx64))
                {
                    cpus.Add(WmiHelper.CpuFamily.x64);
                }
                if (!String.IsNullOrEmpty(this.DownloadURLia64))
                {
                    cpus.Add(WmiHelper.CpuFamily.ia64);
                }
                // Read-only wrapper so callers cannot change the list; a new list is built on
                // every read.
                return cpus.AsReadOnly();
            }
        }


        /// <summary>
        /// Get the 32-bit MSI download URL for this product.
        /// </summary>
        public String DownloadURLx86
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.downloadurl-x86.{0}"))); }
        }

        /// <summary>
        /// Get the 64-bit MSI download URL for this product.
        /// </summary>
        public String DownloadURLx64
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.downloadurl-x64.{0}"))); }
        }

        /// <summary>
        /// Get the Itanium MSI download URL for this product.
        /// </summary>
        public String DownloadURLia64
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.downloadurl-ia64.{0}"))); }
        }

        #endregion


        #region OS Compatibility properties 

        /// <summary>
        /// Gets a list of file aliases that can support Upgrading this product.
        /// </summary>
        public String[] UpgradableAliases
        {
            get
            {
                List<string> aliases = new List<string>();
                // A missing count reads as zero here, giving an empty array.
                int count = app.GetMetadataProperty<int>(GetKey("appdata.config-aliases.count.{0}"));

                // Ordinals start at 1 and run through count inclusive.
                for (int ix = 1; ix <= count; ix++)
                {
                    // With a count of 1 the key has no ordinal suffix; see GetOrdKey.
                    aliases.Add(app.GetMetadataProperty<String>(GetOrdKey("appdata.config-aliases.config-alias.{0}", count, ix)));
                }

                return aliases.ToArray();
            }
        }

        /// <summary>
        /// Gets a list of file aliases NOT supported for automatic file upgrade.
        /// </summary>
        public String[] NonUpgradableAliases
        {
            get
            {
                List<string> aliases = new List<string>();
                int count = app.GetMetadataProperty<int>(GetKey("appdata.config-noupgrades.count.{0}"));
            
                for (int ix = 1; ix <= count; ix++)
                {
                    aliases.Add(app.GetMetadataProperty<String>(GetOrdKey("appdata.config-noupgrades.config-noupgrade.{0}", count, ix)));
                }

                return aliases.ToArray();
            }
        }

        /// <summary>
        /// Gets the minimum OS Version on which this product will install.
        /// </summary>
        public Version MinimumOSVersion
        {
            get
            {
                String version = app.GetMetadataProperty<String>(GetKey("appdata.config-os-minimum-version.{0}"));
                if (String.IsNullOrEmpty(version))
                {
                    // An empty value yields Version 0.0, which no real OS version is below.
                    return new Version();
                }
                // Expects exactly "major.minor", e.g. "5.1" gives 5 and 1; text without a dot
                // makes Substring throw, and "6.1.7600" makes the minor part fail to parse.
                int major = int.Parse(version.Substring(0, version.IndexOf('.')));
                int minor = int.Parse(version.Substring(version.IndexOf('.') + 1));
                
                return new Version(major, minor);
            }
        }

        #endregion


        #region Release Date and Installation Size properties

        /// <summary>
        /// Gets the release date of this product.
        /// </summary>
        public DateTime ReleaseDate
        {
            get
            {
                String date = app.GetMetadataProperty<String>(GetKey("appdata.releasedate.{0}"));
                // A fixed culture keeps parsing independent of the user's regional settings.
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
                DateTime result;
                try
                {
                    // Format is year.month.day with dots, e.g. "2009.03.15".
                    result = DateTime.ParseExact(date, "yyyy.MM.dd", culture);
                }
                catch (Exception ex)
                {
                    String msg = String.Format("Failed to parse release date of {0} for product {1}.", date, ProductName);
                    Log.Error(msg, ex);
                    // On bad or missing text the error is logged and the current time is returned,
                    // so the product looks freshly released.
                    return DateTime.Now;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the size of the MSI for this product for the current CPU type.
        /// </summary>
        public Double InstallSize
        {
            get
            {
                // Fixed at x86, so the switch below always returns the x86 size.
                WmiHelper.CpuFamily cpu = WmiHelper.CpuFamily.x86;
                
                switch (cpu)
                {
                    case WmiHelper.CpuFamily.ia64: return this.MsiSizeia64;
                    case WmiHelper.CpuFamily.x64:  return this.MsiSizex64;
                    default:
                        return this.MsiSizex86;
                }
            }
        }

        /// <summary>
        /// Gets the size of the 32-bit MSI for this product in megabytes.
        /// </summary>
        public Double MsiSizex86
        {
            get { return app.GetMetadataProperty<Double>(GetKey("appdata.msisize-x86.{0}")); }
        }
        /// <summary>
        /// Gets the size of the 64-bit MSI for this product in megabytes.
        /// </summary>
        public Double MsiSizex64
        {
            get { return app.GetMetadataProperty<Double>(GetKey("appdata.msisize-x64.{0}")); }
        }
        /// <summary>
        /// Gets the size of the Itanium MSI for this product in megabytes.
        /// </summary>
        public Double MsiSizeia64
        {
            get { return app.GetMetadataProperty<Double>(GetKey("appdata.msisize-ia64.{0}")); }
        } 

        #endregion


        #region Features, Screenshots, etc. Link Properties

        /// <summary>
        /// Gets a list of Feature bullet items for this product.
        /// </summary>
        public String[] Features
        {
            get { return GetMultiProperties("appdata.features.count.{0}", "appdata.features.feature.{0}"); }
        }

        /// <summary>
        /// Flattened version of the features list with linebreak delimiters.
        /// </summary>
        public String FeaturesLines
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (String str in Features)
                {
                    // Every feature, including the last, ends with CRLF, so two features give
                    // "a\r\nb\r\n".
                    sb.Append(String.Format("{0}\r\n", str));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets a list of requirements bullet items for this product.
        /// </summary>
        public String[] Requirements
        {
            get { return GetMultiProperties("appdata.requirements.count.{0}", "appdata.requirements.requirement.{0}"); }
        }

        /// <summary>
        /// Gets a list of the screenshot URLs for this product.
        /// </summary>
        public String[] ScreenshotURLs
        {
            get 
            {
                String[] urls = GetMultiProperties("appdata.screenshots.count.{0}", "appdata.screenshots.screenshoturl.{0}");
                for (int i = 0; i < urls.Length; i++)
                {
                    // Each entry is resolved in place on the freshly built array, so the caller's
                    // copy is never shared.
                    urls[i] = MakeUrl(urls[i]);
                }
                return urls;
            }
        }

        /// <summary>
        /// Gets the URL of the movie file for the install.
        /// </summary>
        public String VideoURL
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.videourl.{0}"))); }
        }

        /// <summary>
        /// Gets the Link to docs.
        /// </summary>
        public String DocLinkText
        {
            get { return app.GetMetadataProperty<String>(GetKey("appdata.doclinktext.{0}")); }
        }

        /// <summary>
        /// Gets the URL for the Link to docs.
        /// </summary>
        public String DocLinkTextURL
        {
            get { return MakeUrl(app.GetMetadataProperty<String>(GetKey("appdata.doclinkurl.{0}"))); }
        }

        /// <summary>
        /// Gets the Link text for the MailTo link.
        /// </summary>
        public String MailToText
        {
            get { return app.GetMetadataProperty<String>(GetKey("appdata.mailtotext.{0}")); }
        }

        /// <summary>
        /// Gets the MailTo subject.
        /// </summary>
        public String MailToSubject
        {
            get { return app.GetMetadataProperty<String>(GetKey("appdata.mailtosubject.{0}")); }
        }

        /// <summary>
        /// Gets the MailTo body.
        /// </summary>
        public String MailToBody
        {
            get { return app.GetMetadataProperty<String>(GetKey("appdata.mailtobody.{0}")); }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Retrieves and returns a list of repeated properties based on a count key and item key.
        /// </summary>
        /// <param name="countKey">Key for the integer count of items.</param>
        /// <param name="itemKey">Key for each individual item.</param>
        /// <returns>An array of items with the specified keys.</returns>
        private String[] GetMultiProperties(string countKey, string itemKey)
        {
            List<string> props = new List<string>();
            // A missing count gives zero items and an empty array.
            int count = app.GetMetadataProperty<int>(GetKey(countKey));

            for (int ix = 1; ix <= count; ix++)
            {
                // Keys are 1-based ordinals; see GetOrdKey for the single-item case.
                props.Add(app.GetMetadataProperty<String>(GetOrdKey(itemKey, count, ix)));
            }

            return props.ToArray();
        }

        /// <summary>
        /// Helper method generating a metadata key from a base key text and the current product's ID.
        /// </summary>
        /// <param name="keytext">Base key text.</param>
        /// <returns>Returns the complete key for the metadata property key text passed in.</returns>
        private String GetKey(String keytext)
        {
            // An empty template yields an empty key instead of letting String.Format fail.
            if (String.IsNullOrEmpty(keytext)) { return String.Empty; }

            return String.Format(keytext, id);
        }

        /// <summary>
        /// Helper method generating a metadata key from a base key text and ordinal value based on the calling key, the total number, and the calling key's ordinal.
        /// </summary>
        /// <param name="keytext">Base key text.</param>
        /// <param name="total">Total number of the list elements.</param>
        /// <param name="ord">Ordinal of the calling key within the list.</param>
        /// <returns>Returns the complete key for the metadata property key text passed in.</returns>
        private String GetOrdKey(String keytext, Int32 total, Int32 ord)
        {
            // A one-item list uses the plain key; only lists of two or more use suffixed keys,
            // e.g. "appdata.features.feature.7.ord2".
            if (total == 1) { return GetKey(keytext); }
            if (String.IsNullOrEmpty(keytext)) { return String.Empty; }

            String baseKey = String.Format(keytext, id);
            // The ordinal goes after the product ID: template "x.{0}", ID 7, ord 3 gives
            // "x.7.ord3".
            return String.Format("{0}.ord{1}", baseKey, ord);  
        }

        /// <summary>
        /// Helper method that returns http: and https: URLs unchanged and prefixes any other URL with the base URL.
        /// </summary>
        /// <param name="rawUrl">Raw URL text.</param>
        /// <returns>Returns the complete URL, or an empty string if none was given.</returns>
        private String MakeUrl(String rawUrl)
        {
            // Null and empty both return an empty string, which callers such as SupportedCpus
            // treat as absent.
            if (String.IsNullOrEmpty(rawUrl)) { return String.Empty; }
            
            // The "http:" and "https:" prefixes count as absolute, in any case; any other text is
            // treated as relative.
            if (rawUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || rawUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                return rawUrl;
            }

            // Relative paths are joined with one slash, e.g. base "b" and "img/a.png" give
            // "b/img/a.png".
            return String.Format("{0}/{1}", app.BaseURL, rawUrl);
        }

        
        #endregion

        #region Overrides

        /// <summary>
        /// Checks object equality to check if obj is the same product.
        /// </summary>
        /// <param name="obj">Object to compare this to.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ToolboxProduct))
            { return false; }
            
            ToolboxProduct product = (ToolboxProduct)obj;
            // Equality depends only on the ID, matching GetHashCode below, so two instances for
            // one product are interchangeable as keys.
            return id == product.id;
        }

        /// <summary>
        /// Get the hash value for this product.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
        #endregion
    }

    #endregion
}
