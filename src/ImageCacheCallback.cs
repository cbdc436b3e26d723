using System.Drawing;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Called when an image requested from the image cache has been downloaded.
    /// </summary>
    /// <param name="callerid">The id the caller registered with.</param>
    /// <param name="image">The downloaded image.</param>
    public delegate void ImageCacheCallback(string callerid, Image image);
}
