/*
 * Scales an image into a fixed-size canvas while keeping its aspect ratio. The image is centred,
 * and the unused strip on two sides is left black.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class GraphicsHelper
    {
        /// <summary>
        /// Resize the image to the specified width and height.
        /// </summary>
        /// <param name="image">The image to resize.</param>
        /// <param name="Width">The width to resize to.</param>
        /// <param name="Height">The height to resize to.</param>
        /// <returns>The resized image.</returns>
        public static System.Drawing.Image ScaleImageToFixedSize(System.Drawing.Image image, int Width, int Height)
        {
            // A null image yields null rather than a blank canvas.
            if (image == null) return null;
           int sourceWidth = image.Width;
            int sourceHeight = image.Height;
  
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;
  
            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;
  
            // For a 200x100 source into 100x100, the width ratio is 0.5 and the height ratio is
            // 1.0.
            nPercentW = ((float)Width / sourceWidth);
            nPercentH = ((float)Height / sourceHeight);
            // The smaller ratio is taken so the whole image fits. Only the axis with spare room
            // gets an offset, here destY=(100-50)/2=25, giving a 100x50 image at (0,25).
            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
                destX = System.Convert.ToInt16(
                    (Width - (sourceWidth * nPercent)) / 2);
            }
            else
            {
                nPercent = nPercentW;
                destY = System.Convert.ToInt16(
                    (Height - (sourceHeight * nPercent)) / 2);
            }
  
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
  
            // The canvas always has the requested size and 24-bit RGB format, so the result has no
            // alpha channel.
            Bitmap bmPhoto = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            bmPhoto.SetResolution(image.HorizontalResolution, image.VerticalResolution);
  
            Graphics gfx = Graphics.FromImage(bmPhoto);
            gfx.Clear(Color.Black);
            gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            gfx.DrawImage(image,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);
            // The Graphics is released before returning, and the caller owns the returned bitmap.
            gfx.Dispose();
            return bmPhoto;
        }
    }
}
