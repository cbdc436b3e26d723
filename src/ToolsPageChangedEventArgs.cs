using System;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// EventArgs to use with tools page event requests.
    /// </summary>
    public class ToolsPageChangedEventArgs : EventArgs
    {
        #region Private fields

        private ToolsPageView viewToShow;
        private int productId;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for a ToolsPageChangedEventArgs.
        /// </summary>
        /// <param name="productid">The productId associated with the active tools page.</param>
        /// <param name="viewToShow">The tools page view to show.</param>
        public ToolsPageChangedEventArgs(int productid, ToolsPageView viewToShow)
        {
            // Both values are fixed at construction and only exposed through read-only properties.
            this.productId = productid;
            this.viewToShow = viewToShow;

        }

        #endregion

        #region Public Properties

        public ToolsPageView ViewToShow
        {
            get { return this.viewToShow; }
        }

        public int ProductId
        {
            get { return this.productId; }
        }

        #endregion
    }
}
