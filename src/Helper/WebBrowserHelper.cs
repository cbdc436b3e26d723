using System;
using System.Diagnostics;
using Melretro.SQLtoolbox.DesktopClient.Dialogs;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// Opens the URL with the system's handler; a failure is shown in an error dialog.
        /// </summary>
        public static void OpenUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                ApplicationMessageBox.ShowError(SQLtoolboxApplication.Instance.MainForm, String.Format("Failed to open {0}.", url), ex);
            }
        }
    }
}
