namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Steps of a download or install of one product.
    /// </summary>
    public enum InstallPhase
    {
        Ready,
        Downloading,
        DownloadComplete,
        Installing,
        InstallComplete,
        InstallCanceled,
        Error
    }

    /// <summary>
    /// Installed state of a product compared to the version in the catalogue.
    /// </summary>
    public enum ProductInstalledState
    {
        Uninstalled,
        NotInstalled = Uninstalled,
        InstalledOutOfDate,
        InstalledUpToDate
    }

    /// <summary>
    /// Group of the Tools tab a product is shown in.
    /// </summary>
    public enum ProductCategory
    {
        New,
        Available,
        Installed
    }

    /// <summary>
    /// Views of the tools pages; the names are shown in the product page's back link.
    /// </summary>
    public enum ToolsPageView
    {
        Tools,
        Updates,
        ProductPage
    }

    /// <summary>
    /// Kinds of tray notification.
    /// </summary>
    public enum ProductNotificationType
    {
        NewProducts,
        Updates
    }
}
