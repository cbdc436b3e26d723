/*
 * Tracks one running MSI install for a single product and turns raw MSI action messages into short
 * progress labels. Setting MsiTextAction writes a label into the InstallInfo that Settings holds
 * under ProductId, so both must be assigned first. MsiProgressPercent derives a percentage from
 * the progress counters.
 */
using System;
using System.IO;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// A class that contains all necessary information about a currently running MSI install
    /// </summary>
    public class InstallContext
    {
        #region Public Fields

        public InstallSettings Settings;
        public int ProductId;
        
        public long MsiProgressMax;
        public long MsiProgressTick;
        public long MsiProgress;
        public string MsiTextInfo;
        
        private string msiTextAction;
        public string MsiTextAction
        {
            get { return msiTextAction; }
            set
            {
                msiTextAction = value;

                // Null or empty actions are stored but leave the product's progress text
                // unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    string text = "Working";

                    // Any unmatched prefix keeps "Working"; the "Service:" case drops exactly its
                    // eight-character prefix, so "Service:Spooler" shows "Spooler".
                    if (value.StartsWith("File:"))
                        text = "Copying files";
                    else if (value.StartsWith("Folder:"))
                        text = "Creating folders";
                    else if (value.StartsWith("Service:"))
                        text = value.Substring(8);
                    else if (value.StartsWith("Shortcut:"))
                        text = "Creating shortcuts";
                    else if (value.StartsWith("Key:"))
                        text = "Updating registry";
                    else if (value.StartsWith("Feature:"))
                        text = "Installing features";
                    else if (value.StartsWith("Updating component registration"))
                        text = value;
                    else if (value.StartsWith("Registering product"))
                        text = value;

                    // The Settings indexer returns null for an unknown ProductId, so that id must
                    // already have been added.
                    Settings[ProductId].ProgressText = text;
                }
            }
        }

        #endregion

        public int MsiProgressPercent
        {
            // Example: MsiProgress 250 with MsiProgressMax 1000 gives 0.25 * 100 = 25.
            get { return (int)(((double)MsiProgress / MsiProgressMax) * 100); }
        }
    }
}
