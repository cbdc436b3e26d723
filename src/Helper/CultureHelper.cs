/*
 * Reads the current culture's number and date formatting, so results vary with the thread's
 * culture.
 */
using System.Globalization;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class CultureHelper
    {
        public static string ShortDateInCurrentCulture()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        public static string DoubleInCurrentCulture(double number)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            // The "n" format adds group separators, so 1234.5 becomes "1,234.50" under en-US.
            return number.ToString("n", ci.NumberFormat);
        }
    }
}
