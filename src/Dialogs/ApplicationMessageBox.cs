using System;
using System.Windows.Forms;

namespace Melretro.SQLtoolbox.DesktopClient.Dialogs
{
    /// <summary>
    /// The application's message dialogs.
    /// </summary>
    public static class ApplicationMessageBox
    {
        /// <summary>
        /// Shows an error dialog with the text followed by the messages of the exception and its
        /// inner exceptions.
        /// </summary>
        public static void ShowError(IWin32Window owner, string text, Exception ex)
        {
            string message = String.Format("{0}\r\n\r\n{1}", text, ExceptionHelper.GetAllMessages(ex)).TrimEnd();
            MessageBox.Show(owner, message, "SQLtoolbox", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
