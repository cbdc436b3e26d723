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

        #region Properties

        /// <summary>
        /// The nearest of the control and its parents that has a handle, on whose thread the
        /// control's updates run, as Windows Forms marshals for a control without a handle; null
        /// while none has one.
        /// </summary>
        private Control MarshalingControl
        {
            get
            {
                Control control = this;
                while (control != null && !control.IsHandleCreated)
                {
                    control = control.Parent;
                }
                return control;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Runs the update on the UI thread; does nothing while neither the control nor any of
        /// its parents has a handle.
        /// </summary>
        protected void InvokeUpdate(MethodInvoker update)
        {
            Control marshaling = this.MarshalingControl;
            if (marshaling == null || this.IsDisposed)
            {
                return;
            }
            if (marshaling.InvokeRequired)
            {
                marshaling.BeginInvoke(update);
            }
            else
            {
                update();
            }
        }

        /// <summary>
        /// Runs an image callback on the UI thread; does nothing while neither the control nor
        /// any of its parents has a handle.
        /// </summary>
        protected void InvokeImageCallback(ImageCacheCallback callback, string callerid, Image image)
        {
            this.InvokeUpdate(() => callback(callerid, image));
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
