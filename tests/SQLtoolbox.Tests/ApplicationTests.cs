using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Melretro.SQLtoolbox.DesktopClient.Helper;
using Xunit;

namespace Melretro.SQLtoolbox.DesktopClient.Tests
{
    /// <summary>
    /// The rules of the application core that the jobs rest on, with the catalogue stand-in.
    /// </summary>
    public class ApplicationTests
    {
        /// <summary>
        /// The constructor treats the products of this object as possibly already loaded by an
        /// earlier test, so its cart and cache may carry state over.
        /// </summary>
        private readonly SQLtoolboxApplication app = Ui.App;

        public ApplicationTests()
        {
            Registry.UseNew();
            CatalogueServer.Start();
            // Metadata is fetched only when the New category is still empty, so a refresh already
            // done is not repeated here.
            if (this.app.GetProducts(ProductCategory.New).Count == 0)
            {
                this.app.RefreshMetadata();
            }
        }

        [Fact]
        public void MetadataSplitsAtTheFirstEqualsAndSkipsCommentsAndBlankLines()
        {
            // Only two of the lines survive. The hash line is skipped even though it holds an
            // equals sign, and the empty line, the whitespace line and the line with no separator
            // are all dropped. The mail body keeps "a=b" because only the first equals sign splits
            // the key from the value.
            Dictionary<string, string> parsed = SQLtoolboxApplication.ParseMetadata(
                "# a comment=1\r\n\r\nappdata.mailtobody.1=a=b\r\n   \nno separator\nappdata.version.1=1.0\n");
            Assert.Equal(2, parsed.Count);
            Assert.Equal("a=b", parsed["appdata.mailtobody.1"]);
            Assert.Equal("1.0", parsed["appdata.version.1"]);
        }

        [Fact]
        public void RenamingAKeyToItselfKeepsItsValue()
        {
            Dictionary<string, string> metadata = new Dictionary<string, string> { { "appdata.version.1", "1.0" } };
            // Renaming a key onto itself must leave the entry and its value in place.
            DictionaryHelper.RenameKey(metadata, "appdata.version.1", "appdata.version.1");
            Assert.Equal("1.0", metadata["appdata.version.1"]);
        }

        [Fact]
        public void ProductKeysReadListsByOrdinalAndTheOneItemListWithoutIt()
        {
            ToolboxProduct product = new ToolboxProduct(1);
            // Numbered keys come back in ordinal order, and a requirement given once without an
            // ordinal still reads as a one-item list.
            Assert.Equal(new[] { "Upper or lower case keywords", "Configurable indents", "Formats a selection or a whole file" }, product.Features);
            Assert.Equal(new[] { "SQL Server Management Studio 2005 or later" }, product.Requirements);
            Assert.Equal(new[] { "SQLFormatter", "SQL Formatter Beta" }, product.UpgradableAliases);
            Assert.Equal(5, product.ScreenshotURLs.Length);
            // Product 5 has no screenshot keys and gets an empty array, since Assert.Empty would
            // throw on null.
            Assert.Empty(new ToolboxProduct(5).ScreenshotURLs);
            Assert.Equal(new Version(5, 1), product.MinimumOSVersion);
            Assert.Equal(new DateTime(2009, 3, 15), product.ReleaseDate);
            Assert.Equal("Melretro SQL Formatter", product.ProductNameInstall);
            Assert.Equal("Schema Compare Lite", new ToolboxProduct(2).ProductNameInstall);
            Assert.Equal(new[] { WmiHelper.CpuFamily.x86, WmiHelper.CpuFamily.x64 }, product.SupportedCpus);
            Assert.True(new ToolboxProduct(3).IsDownloadOnly);
        }

        [Fact]
        public void RelativeUrlsResolveAgainstTheBaseUrlAndAbsoluteOnesStay()
        {
            ToolboxProduct product = new ToolboxProduct(1);
            // Relative icon and screenshot paths get the base URL put in front, so index 1 of the
            // list is the second screenshot file. Absolute documentation and video links come back
            // unchanged, and a product without a video gives an empty string.
            Assert.Equal(this.app.BaseURL + "/icons/1.png", product.IconURL);
            Assert.Equal(this.app.BaseURL + "/screenshots/1-2.png", product.ScreenshotURLs[1]);
            Assert.Equal("http://localhost:8000/docs/sqlformatter.html", product.DocLinkTextURL);
            Assert.Equal(String.Empty, new ToolboxProduct(1).VideoURL);
            Assert.Equal("https://localhost/videos/indexadvisor.html", new ToolboxProduct(4).VideoURL);
        }

        [Fact]
        public void ProductsFallIntoCategoriesByAscendingId()
        {
            // With nothing installed, ids 1 and 2 fall into New and ids 3 to 6 into Available,
            // each list in ascending id order, and all six count as not installed.
            Assert.Equal(new[] { 1, 2 }, this.app.GetProducts(ProductCategory.New).Select(p => p.ID));
            Assert.Equal(new[] { 3, 4, 5, 6 }, this.app.GetProducts(ProductCategory.Available).Select(p => p.ID));
            Assert.Empty(this.app.GetProducts(ProductCategory.Installed));
            Assert.Equal(6, this.app.GetProducts(ProductInstalledState.NotInstalled).Count);
        }

        [Fact]
        public void CartRaisesOneEventPerChangedProduct()
        {
            // The cart is emptied before the handler is attached, so products left by an earlier
            // test raise no recorded event.
            Ui.Invoke(() => this.app.ClearCart());
            List<string> changes = new List<string>();
            EventHandler<ProductCartStateChangeArgs> record = (sender, e) => changes.Add(e.ProductId + ":" + e.InCart);
            this.app.OnCartChanged += record;
            try
            {
                Ui.Invoke(() =>
                {
                    // Expected trace: 5 is added once, because the second add changes nothing, and
                    // 6 is added. Removing 4, which was never in the cart, raises nothing, and
                    // then 5 is removed. The first clear removes only 6, and the second clear
                    // finds the cart empty.
                    this.app.AddProductToCart(5);
                    this.app.AddProductToCart(5);
                    this.app.AddProductToCart(6);
                    this.app.RemoveProductFromCart(4);
                    this.app.RemoveProductFromCart(5);
                    this.app.ClearCart();
                    this.app.ClearCart();
                });
            }
            finally
            {
                this.app.OnCartChanged -= record;
            }
            Assert.Equal(new[] { "5:True", "6:True", "5:False", "6:False" }, changes);
        }

        [Fact]
        public void ImageCacheGivesTheDefaultThenCallsBackWithTheDownload()
        {
            Color defaultIcon = Ui.FirstPixel(Ui.Resource("default_toolbox_icon"));
            // An empty URL gives the default icon at once, and the null callback shows that no
            // download is expected.
            Assert.Equal(defaultIcon, Ui.FirstPixel(this.app.GetImage("empty", String.Empty, null)));

            string url = this.app.BaseURL + "/icons/6-64.png";
            Image called = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The first request for a URL returns the default icon right away and passes the
            // downloaded image to the callback later.
            Image first = this.app.GetImage("test", url, (id, image) => { called = image; done.Set(); });
            Assert.Equal(defaultIcon, Ui.FirstPixel(first));
            Assert.True(done.WaitOne(10000));

            Color downloaded = Ui.FirstPixel(Image.FromFile(Path.Combine(CatalogueServer.Folder, "icons", "6-64.png")));
            Assert.Equal(downloaded, Ui.FirstPixel(called));
            // A second request for the same URL under another id returns the very image object the
            // callback received. Its callback only throws, since a cached hit needs no download.
            Assert.Same(called, this.app.GetImage("other", url, (id, image) => { throw new InvalidOperationException(); }));
        }

        [Fact]
        public void ImageCacheReplacesAFailedScreenshotAndKeepsTheDefaultIcon()
        {
            // A screenshot missing from the server comes back through the callback as the
            // not-found screenshot resource, while a missing icon gives the default icon.
            Image screenshot = this.Download(this.app.BaseURL + "/screenshots/none.png", SQLtoolboxApplication.ImageType.Screenshot);
            Assert.Equal(Ui.FirstPixel(Ui.Resource("screenshot_not_found")), Ui.FirstPixel(screenshot));

            Image icon = this.Download(this.app.BaseURL + "/icons/none.png", SQLtoolboxApplication.ImageType.Icon);
            Assert.Equal(Ui.FirstPixel(Ui.Resource("default_toolbox_icon")), Ui.FirstPixel(icon));
        }

        [Fact]
        public void RefreshTellsOfNewProductsOnlyWhenThereAreSome()
        {
            List<ProductNotificationType> notices = new List<ProductNotificationType>();
            EventHandler<NotificationEventArgs> record = (sender, e) => notices.Add(e.NotificationType);
            this.app.OnNotificationRequested += record;
            try
            {
                // The catalogue still holds new products, so this refresh raises exactly one
                // notice, of the NewProducts kind.
                this.app.RefreshMetadata();
            }
            finally
            {
                this.app.OnNotificationRequested -= record;
            }
            Assert.Equal(new[] { ProductNotificationType.NewProducts }, notices.ToArray());
        }

        /// <summary>
        /// Requests one image of the given type, waits up to ten seconds for its callback and
        /// returns the image passed to it. The value GetImage returns at once is dropped.
        /// </summary>
        private Image Download(string url, SQLtoolboxApplication.ImageType type)
        {
            Image called = null;
            ManualResetEvent done = new ManualResetEvent(false);
            this.app.GetImage("test", url, (id, image) => { called = image; done.Set(); }, type);
            Assert.True(done.WaitOne(10000));
            return called;
        }
    }
}
