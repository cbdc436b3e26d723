// Stand-in for the Infragistics Win controls used by SQLtoolbox's designer code, not the vendor's library.
// The drawing the stand-in controls share.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>
    /// Draws an appearance's back colour, background image, border, image and text.
    /// </summary>
    internal static class AppearancePainter
    {
        #region Fields

        private const int Gap = 3;

        #endregion

        #region Background and border

        /// <summary>Fills the back colour (a vertical gradient when asked for) and draws the background image.</summary>
        public static void DrawBackground(Graphics g, Rectangle bounds, Appearance a)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            if (a.BackColor.A > 0)
            {
                bool gradient = a.BackGradientStyle == GradientStyle.Vertical && !a.BackColor2.IsEmpty;
                Rectangle area = Rectangle.Inflate(bounds, 0, 1);
                using (Brush brush = gradient ? new LinearGradientBrush(area, a.BackColor, a.BackColor2, LinearGradientMode.Vertical)
                    : (Brush)new SolidBrush(a.BackColor))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
            Image image = a.ImageBackground;
            if (image != null)
            {
                bool stretch = a.ImageBackgroundStyle == ImageBackgroundStyle.Stretched;
                using (Image drawable = Drawable(image))
                {
                    g.DrawImage(drawable, stretch ? bounds : Place(bounds, image.Size, true, "Middle"));
                }
            }
        }

        /// <summary>Draws a one pixel border; an empty colour draws the default one, a transparent one none.</summary>
        public static void DrawBorder(Graphics g, Rectangle bounds, Color color)
        {
            using (Pen pen = new Pen(color.IsEmpty ? SystemColors.ControlDark : color))
            {
                g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }

        #endregion

        #region Content

        /// <summary>The size of the image and single-line text a control shows side by side.</summary>
        public static Size Measure(Control control, Appearance a)
        {
            using (Font font = new Font(control.Font, a.FontData.Apply(control.Font.Style)))
            {
                Size picture = a.Image == null ? Size.Empty : a.Image.Size;
                Size words = MeasureText(control.Text, font, new Size(int.MaxValue, int.MaxValue), false);
                int gap = picture.Width > 0 && words.Width > 0 ? Gap : 0;
                return new Size(picture.Width + gap + words.Width, Math.Max(picture.Height, words.Height));
            }
        }

        /// <summary>
        /// Draws the appearance's image (at imageSize unless empty, without the pixels of the
        /// transparent colour) with the control's text to its right, in the appearance's colour
        /// and font style; centred in the bounds or from their left edge.
        /// </summary>
        public static void DrawContent(Graphics g, Control control, Appearance a, Rectangle bounds, bool center, string vAlign,
            bool wrap, Size imageSize, Color transparentColor)
        {
            Color color = !a.ForeColor.IsEmpty ? a.ForeColor : control.Enabled ? control.ForeColor : SystemColors.GrayText;
            Size picture = a.Image == null ? Size.Empty : imageSize.IsEmpty ? a.Image.Size : imageSize;
            using (Font font = new Font(control.Font, a.FontData.Apply(control.Font.Style)))
            {
                Size proposed = new Size(Math.Max(1, bounds.Width - picture.Width), wrap ? int.MaxValue : bounds.Height);
                Size words = MeasureText(control.Text, font, proposed, wrap);
                int gap = picture.Width > 0 && words.Width > 0 ? Gap : 0;
                Rectangle whole = Place(bounds, new Size(picture.Width + gap + words.Width, 0), center, null);
                if (a.Image != null)
                {
                    DrawImage(g, a.Image, new Rectangle(whole.X, Place(bounds, picture, true, vAlign).Y, picture.Width, picture.Height), transparentColor);
                }
                if (words.Width > 0)
                {
                    Rectangle target = Place(bounds, words, true, vAlign);
                    target.X = whole.X + picture.Width + gap;
                    target.Width = Math.Max(words.Width, bounds.Right - target.X);
                    TextRenderer.DrawText(g, control.Text, font, target, color, Flags(wrap));
                }
            }
        }

        private static Size MeasureText(string text, Font font, Size proposed, bool wrap)
        {
            return string.IsNullOrEmpty(text) ? Size.Empty : TextRenderer.MeasureText(text, font, proposed, Flags(wrap));
        }

        private static TextFormatFlags Flags(bool wrap)
        {
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
            return flags | (wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
        }

        private static void DrawImage(Graphics g, Image image, Rectangle target, Color transparentColor)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                if (!transparentColor.IsEmpty)
                {
                    attributes.SetColorKey(transparentColor, transparentColor);
                }
                using (Image drawable = Drawable(image))
                {
                    g.DrawImage(drawable, target, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                }
            }
        }

        /// <summary>
        /// A 32-bit copy of the image: Mono's libgdiplus draws nothing of a 24-bit image on a
        /// window.
        /// </summary>
        private static Image Drawable(Image image)
        {
            Bitmap copy = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(copy))
            {
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            return copy;
        }

        /// <summary>
        /// A rectangle of the given size in the bounds: centred or at the left, and at the top, in
        /// the middle or at the bottom as vAlign ("Top", "Middle", "Bottom") says.
        /// </summary>
        private static Rectangle Place(Rectangle bounds, Size size, bool center, string vAlign)
        {
            int x = center ? bounds.X + (bounds.Width - size.Width) / 2 : bounds.X;
            int y = bounds.Y;
            if (string.Equals(vAlign, "Middle", StringComparison.OrdinalIgnoreCase))
            {
                y += (bounds.Height - size.Height) / 2;
            }
            else if (string.Equals(vAlign, "Bottom", StringComparison.OrdinalIgnoreCase))
            {
                y = bounds.Bottom - size.Height;
            }
            return new Rectangle(new Point(x, y), size);
        }

        #endregion
    }
}
