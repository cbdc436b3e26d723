using System;
using System.Threading;
using System.Windows.Forms;
using Melretro.SQLtoolbox.DesktopClient.Dialogs;
using TracerX;
using Log = TracerX.Logger;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// Entry point of the application. 
    /// </summary>
    internal static class Program
    {
        private static readonly Log Log = Log.GetLogger( "Program" );
        /// <summary>
        /// Static initializers run in textual order, so the logger field exists first and file
        /// logging is opened before Main runs.
        /// </summary>
        private static bool _logFileOpened = InitLogging();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main( string[] args )
        {
            Application.ThreadException += ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );

            var form = new MainForm();
            // The match is exact and case-sensitive, so "SystemTray" is not recognised.
            if ( IsRunInSystemTrayRequested( args ) )
                form.LaunchInSystemTray = true;

            // A restart skips the single-copy check and starts even while another copy still holds
            // the mutex.
            if ( IsRestartRequested( args ) )
            {
                Application.Run( form );
            }
            else
            {
                SingleApplication.Run(form);
            }
        }

        private static bool InitLogging()
        {
            TracerX.Logger.Xml.Configure( "TracerX.xml" );
            TracerX.Logger.FileLogging.Name = "SQLtoolbox.tx1";
            if ( System.Threading.Thread.CurrentThread.Name == null )
                System.Threading.Thread.CurrentThread.Name = "MainThread";
            return TracerX.Logger.FileLogging.Open();
        }

		/// <summary>
		/// Handles unhandled exceptions thrown by the current application domain.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Everything you wanted to know about the unhandled exception.</param>
		private static void CurrentDomainUnhandledException( object sender, UnhandledExceptionEventArgs e )
		{
			ShowUnhandledExceptionMessage( e.ExceptionObject );
		}

        /// <summary>
        /// Handles unhandled exceptions in the application. 
        /// </summary>
        private static void ApplicationThreadException( object sender, ThreadExceptionEventArgs e )
        {
			ShowUnhandledExceptionMessage( e.Exception );
        }

		private static void ShowUnhandledExceptionMessage( object exceptionObject )
		{
			if( exceptionObject == null )
			{
				ApplicationMessageBox.ShowError( null, "Unhandled exception object is null.", null ); // text not localized on purpose
				Log.Fatal( Properties.Resources.UnhandledException );
			}
			else if( exceptionObject is Exception )
			{
                var ex = exceptionObject as Exception;
                // Exceptions whose message starts with this text are dropped, with no dialog and
                // no log entry.
                if (ex.Message.StartsWith("The handle is invalid"))
                {
                    return;
                }
				ApplicationMessageBox.ShowError( null, Properties.Resources.UnhandledException, ex );
				Log.Fatal( Properties.Resources.UnhandledException, ex );
			}
			else
			{
				// Non-Exception throw objects are wrapped so the dialog and the log always receive
				// an Exception.
				var ex = new ApplicationException( exceptionObject.ToString() );
				ApplicationMessageBox.ShowError( null, Properties.Resources.UnhandledException, ex );
				Log.Fatal( Properties.Resources.UnhandledException, ex );
			}
		}

		/// <summary>
		/// Returns true if args contains the special word 'systemtray'.
		/// </summary>
		private static bool IsRunInSystemTrayRequested( string[] args )
		{
			if( args.Length == 0 )
				return false;

			// The match is exact and case-sensitive; any other argument is ignored.
			return Array.Exists( args, x => x == "systemtray" );
		}

		/// <summary>
		/// Returns true if args contains the special word 'restart'.
		/// </summary>
		private static bool IsRestartRequested( string[] args )
		{
			if( args.Length == 0 )
				return false;

			// The match is exact and case-sensitive; any other argument is ignored.
			return Array.Exists( args, x => x == "restart" );
		}
    }
}
