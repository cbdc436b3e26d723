/*
 * Relaunches the application elevated when the user is not an administrator and the OS major
 * version is above 5. HandleUAC asks the user first, closes the passed form, then starts the
 * executing assembly with the "runas" shell verb and the argument "restart".
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using TracerX;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class UACHelper
    {
        static readonly Logger Log = Logger.GetLogger("UACHelper");
      
        /// <summary>
        /// Returns false only when the user cancels the warning. It returns true both when no
        /// elevation is needed and after a relaunch attempt, whose failure is only logged.
        /// </summary>
        public static bool HandleUAC(Form mainform, string message)
        {
            if (ElevationIsRequired())
            {
                if (MessageBox.Show(mainform, message, "Insufficient Rights Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != 
                    DialogResult.OK)
                {
                    return false;
                }

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";
                startInfo.FileName = Assembly.GetExecutingAssembly().Location;
                startInfo.Arguments = "restart";
                try
                {
                    mainform.Close();
                }
                finally
                {
                    // Placed in finally so the relaunch is still attempted if closing the form
                    // throws.
                    try
                    {
                        Process.Start(startInfo);
                    }
                    catch (Exception ex)
                    {
                         Log.Error("Failed to start the application as an administrator.", ex);
                    }
                }
            }
            return true;
        }

        private static bool ElevationIsRequired()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            // check if app is already elevated or is WinXP
            return !principal.IsInRole(WindowsBuiltInRole.Administrator)
                && Environment.OSVersion.Version.Major > 5;
        }
    }
}
