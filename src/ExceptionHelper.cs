/*
 * Joins the messages of an exception and each nested InnerException into one string, outermost
 * first, each followed by a blank line. A null exception gives an empty string.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Melretro.SQLtoolbox.DesktopClient
{
    public static class ExceptionHelper
    {
        public static string GetAllMessages(Exception ex)
        {
            if (ex == null) return string.Empty;

            StringBuilder allMessages = new StringBuilder();

            allMessages.Append(ex.Message);
            allMessages.Append("\r\n\r\n");
            if (ex.InnerException != null)
                allMessages.Append(ExceptionHelper.GetAllMessages(ex.InnerException));
            return allMessages.ToString();
        }
    }
}
