using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.IO;

namespace Melretro.SQLtoolbox.DesktopClient
{
	/// <summary>
	/// Provides a method to Run your application making sure that no 2 instances
	/// of your application
	/// runs at the same time
	/// </summary>
	public static class SingleApplication
	{
		private const int SW_RESTORE = 9;

		static Mutex mutex;
		static string sTitle;
		static IntPtr windowHandle;
		
		private static bool EnumWindowCallBack(int hwnd, int lParam)
		{
			// The field keeps the last window enumerated, even when no title matches.
			windowHandle = (IntPtr) hwnd;
			// Titles of 256 characters or more come back cut short and will never equal sTitle.
			System.Text.StringBuilder sbTitle = new System.Text.StringBuilder(256);
			NativeMethods.GetWindowText(hwnd, sbTitle, sbTitle.Capacity); 
			String sWindowTitle = sbTitle.ToString();
			// The first window whose title equals sTitle exactly is the one brought forward.
			if (sWindowTitle == sTitle)
			{
				// Found the wnd, activate it
				NativeMethods.ShowWindow(windowHandle, SW_RESTORE);
				NativeMethods.SetForegroundWindow(windowHandle);
			    // Returning false stops EnumWindows, so later windows with the same title are not
			    // touched.
			    return false;
			}
			return true;
		}
		

		/// <summary>
		/// Provides a single Run to the application.
		/// If the method returns false the application is already running
		/// </summary>
		/// <remarks>There is no need to create a mutex as long as your application does not have more
		/// that 1 EntryPoint (Main method). Method available if you need it.
		/// </remarks>
		public static bool Run(Form frmMain)
		{
			if(IsAlreadyRunning())
			{
				sTitle = frmMain.Text;
				// The search uses the new, never-shown form's text, so the running copy is found
				// only if its window currently has that same title.
				NativeMethods.EnumWindows(new NativeMethods.EnumWinCallBack(EnumWindowCallBack), 0);
				return false;
			}
			Application.Run(frmMain);
			return true;
		}
		
		/// <summary>
		/// Provides a single Run to the application.
		/// If the method returns false the application is already running
		/// </summary>
		/// <remarks>Method available if mutex has to be created outside (i.e. there are multiple entry points to the app).</remarks>
		public static bool Run(string frmMainText)
		{
			if(IsAlreadyRunning())
			{
				sTitle = frmMainText;
				NativeMethods.EnumWindows(new NativeMethods.EnumWinCallBack(EnumWindowCallBack), 0);
				return false;
			}
			return true;
		}


		/// <summary>
		/// Provides a single Run to the application.
		/// If the method returns false the application is already running
		/// </summary>
		/// <remarks>Method available if mutex has to be created outside (i.e. there are multiple entry points to the app).</remarks>
		public static bool Run()
		{
			if(IsAlreadyRunning())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creates the mutex if it doesn't already exists
		/// </summary>
		public static bool IsAlreadyRunning()
		{
			String strLoc = Assembly.GetExecutingAssembly().Location;
			FileSystemInfo fileInfo = new FileInfo(strLoc);
            // Only the file name is used, e.g. "SQLtoolbox.exe", so copies of that file in
            // different folders share one mutex.
            var sMutexName = fileInfo.Name;
		    // The mutex stays referenced by the static field, which keeps it alive for the life of
		    // the process.
		    mutex = new Mutex(true, sMutexName);
		    // A zero timeout returns at once; true means this process now owns the mutex and no
		    // other copy does.
		    return !mutex.WaitOne(0, false);
		}
	}
}
