using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLtoolbox.DesktopClient.Controls
{
    /// <summary>
    /// Base of the application's user controls: gives them the application and runs their
    /// updates on the UI thread.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        #region Fields

        protected SQLtoolboxApplication app = SQLtoolboxApplication.Instance;

        #endregion

        #region Protected methods

        /// <summary>
        /// Runs the update on the UI thread; does nothing before the control's handle exists.
        /// </summary>
        protected void InvokeUpdate(MethodInvoker update)
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(update);
            }
            else
            {
                update();
            }
        }

        /// <summary>
        /// Runs an image callback on the UI thread; does nothing before the control's handle exists.
        /// </summary>
        protected void InvokeImageCallback(ImageCacheCallback callback, string callerid, Image image)
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(callback, callerid, image);
            }
            else
            {
                callback(callerid, image);
            }
        }

        /// <summary>
        /// Refreshes the controls from the application's state.
        /// </summary>
        protected virtual void UpdateControls()
        {
        }

        #endregion
    }
}
