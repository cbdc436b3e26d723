using System;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// An event argument class for updating cart state.
    /// </summary>
    public class ProductCartStateChangeArgs : EventArgs
    {
        #region Private fields

        private int productId;
        /// <summary>
        /// Holds the cart state sent with this change for the product.
        /// </summary>
        private bool incart;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for a ProductCartStateChangeArgs.
        /// </summary>
        /// <param name="productid">The productId for which to refresh/invalidate state.</param>
        /// <param name="incart">The state to invalidate.</param>
        public ProductCartStateChangeArgs(int productid, bool incart)
        {
            // Both values are fixed at construction; the class exposes no setters.
            this.productId = productid;
            this.incart = incart;
        }

        #endregion
        
        #region Public Properties

        public int ProductId
        {
            get { return this.productId; }
        }

        public bool InCart
        {
            get { return this.incart; }
        }

        #endregion
    }
}
