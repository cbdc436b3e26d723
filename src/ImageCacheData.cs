using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TracerX;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Class used to hold callback information for caching downloaded image resources.
    /// </summary>
    public class ImageCacheData
    {
        private Image image;

        /// <summary>
        /// Callers keyed by caller id; one callback per id.
        /// </summary>
        private Dictionary<String, ImageCacheCallback> callers;
        /// <summary>
        /// Snapshot of callers taken by PrepareCallerNotifications; NotifyCallers only iterates
        /// this copy, so AddCallback during notification does not disturb the loop.
        /// </summary>
        private Dictionary<String, ImageCacheCallback> callersClone;

        /// <summary>
        /// Constructor that sets the base download image.
        /// </summary>
        /// <param name="img">The downloaded image.</param>
        public ImageCacheData(Image img)
        {
            this.image = img;
            callers = new Dictionary<string, ImageCacheCallback>();
            callersClone = new Dictionary<string, ImageCacheCallback>();
        }

        /// <summary>
        /// Gets or sets the downloaded image for this cache object.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// Add a callback for a callerid.
        /// </summary>
        /// <param name="callerid">A unique id for a caller to register for a callback.</param>
        /// <param name="callback">The delegate to be called and associated with the specified caller id.</param>
        public void AddCallback(String callerid, ImageCacheCallback callback)
        {
            // A second registration for the same id is ignored; the first callback is kept.
            if (!callers.ContainsKey(callerid))
            {
                callers.Add(callerid, callback);
            }
        }

        /// <summary>
        /// Notify all callers of download completion.
        /// </summary>
        public void NotifyCallers()
        {
            // Only callers present at the last PrepareCallerNotifications are notified; call that
            // first or nobody is told.
            foreach (String callerid in callersClone.Keys)
            {
                callersClone[callerid].Invoke(callerid, this.image);
            }
        }

        /// <summary>
        /// Prepare a copy of the callers collection to be notified once the download completes.
        /// </summary>
        public void PrepareCallerNotifications()
        {
            // Cleared first so callers from an earlier snapshot are not notified twice.
            callersClone.Clear();
            
            foreach (String callerid in callers.Keys)
            {
                callersClone.Add(callerid, callers[callerid]);
            }
        }

    }

}
