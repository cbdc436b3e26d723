using System;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Simple EventArgs class to specify the type of notification requested.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        private ProductNotificationType notificationType;

        /// <summary>
        /// Simple EventArgs class to specify the type of notification requested.
        /// </summary>
        /// <param name="notificationType">The type of notification requested from the sender.</param>
        public NotificationEventArgs(ProductNotificationType notificationType)
        {
            // Set only here; the type never changes after construction.
            this.notificationType = notificationType;
        }

        /// <summary>
        /// The type of notification requested by the sender.
        /// </summary>
        public ProductNotificationType NotificationType
        {
            get { return notificationType; }
        }
    }
}
