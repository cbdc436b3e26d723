using System;
using System.Runtime.InteropServices;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Installs a downloaded MSI package through Windows Installer without its own UI, reading
    /// its progress messages into an InstallContext.
    /// </summary>
    public class MsiInstaller
    {
        #region Native methods

        public const uint ResultSuccess = 0;
        public const uint ResultUserExit = 1602;

        private const int INSTALLUILEVEL_NONE = 2;
        private const uint INSTALLMESSAGE_INFO = 0x04000000;
        private const uint INSTALLMESSAGE_ACTIONSTART = 0x08000000;
        private const uint INSTALLMESSAGE_ACTIONDATA = 0x09000000;
        private const uint INSTALLMESSAGE_PROGRESS = 0x0A000000;
        private const int IDOK = 1;

        /// <summary>
        /// The message types the handler asks for: one bit per type, at the type's top byte.
        /// </summary>
        private const uint MessageFilter = (1u << 4) | (1u << 8) | (1u << 9) | (1u << 10);

        private delegate int InstallUIHandler(IntPtr context, uint messageType, [MarshalAs(UnmanagedType.LPStr)] string message);

        [DllImport("msi.dll")]
        private static extern int MsiSetInternalUI(int dwUILevel, IntPtr phWnd);

        [DllImport("msi.dll")]
        private static extern IntPtr MsiSetExternalUI(InstallUIHandler puiHandler, uint dwMessageFilter, IntPtr pvContext);

        [DllImport("msi.dll")]
        private static extern uint MsiInstallProduct(string szPackagePath, string szCommandLine);

        #endregion

        #region Fields

        private readonly InstallContext context;
        private readonly Action statusChanged;

        #endregion

        #region Construction

        /// <param name="context">The install to run; its InstallInfo gets the progress.</param>
        /// <param name="statusChanged">Called after each message from Windows Installer.</param>
        public MsiInstaller(InstallContext context, Action statusChanged)
        {
            this.context = context;
            this.statusChanged = statusChanged;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Installs the product's downloaded package into the settings' install path and returns
        /// Windows Installer's result code.
        /// </summary>
        public uint Install()
        {
            // The handler is kept referenced while native code may call it.
            InstallUIHandler handler = new InstallUIHandler(this.HandleMessage);
            InstallInfo info = this.context.Settings[this.context.ProductId];
            MsiSetInternalUI(INSTALLUILEVEL_NONE, IntPtr.Zero);
            MsiSetExternalUI(handler, MessageFilter, IntPtr.Zero);
            try
            {
                return MsiInstallProduct(info.LocalMsiFilename, String.Format("TARGETDIR=\"{0}\"", this.context.Settings.InstallPath));
            }
            finally
            {
                MsiSetExternalUI(null, 0, IntPtr.Zero);
                GC.KeepAlive(handler);
            }
        }

        /// <summary>
        /// Reads one message from Windows Installer into the context and the product's progress.
        /// </summary>
        public int HandleMessage(IntPtr handlerContext, uint messageType, string message)
        {
            switch (messageType & 0xFF000000)
            {
                case INSTALLMESSAGE_PROGRESS:
                    this.ReadProgress(message);
                    break;
                case INSTALLMESSAGE_ACTIONSTART:
                    // "Action 12:00:00: RegisterProduct. Registering product": the description follows the action name.
                    int name = message.IndexOf(": ");
                    int description = name < 0 ? -1 : message.IndexOf(". ", name);
                    this.context.MsiTextAction = description < 0 ? message : message.Substring(description + 2);
                    break;
                case INSTALLMESSAGE_ACTIONDATA:
                    this.context.MsiProgress += this.context.MsiProgressTick;
                    this.context.MsiTextAction = message;
                    break;
                case INSTALLMESSAGE_INFO:
                    this.context.MsiTextInfo = message;
                    break;
            }
            if (this.context.MsiProgressMax > 0)
            {
                this.context.Settings[this.context.ProductId].Progress = this.context.MsiProgressPercent;
            }
            this.statusChanged();
            return IDOK;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// PROGRESS messages: "1: 0 2: total" resets, "1: 1 2: step" sets the step of each action
        /// data message, "1: 2 2: n" advances by n.
        /// </summary>
        private void ReadProgress(string message)
        {
            string[] fields = message.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 4)
            {
                return;
            }
            long value = Int64.Parse(fields[3]);
            switch (fields[1])
            {
                case "0":
                    this.context.MsiProgressMax = value;
                    this.context.MsiProgress = 0;
                    break;
                case "1":
                    this.context.MsiProgressTick = value;
                    break;
                case "2":
                    this.context.MsiProgress += value;
                    break;
            }
        }

        #endregion
    }
}
