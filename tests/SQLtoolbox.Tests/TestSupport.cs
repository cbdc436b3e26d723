using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melretro.SQLtoolbox.DesktopClient.Tests
{
    /// <summary>
    /// Serves stubs/catalogue on the loopback address of the tests' App.config.
    /// </summary>
    public static class CatalogueServer
    {
        public const string Prefix = "http://127.0.0.1:18765/";
        private static HttpListener listener;

        public static string Folder
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs", "catalogue")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                }
                return Path.Combine(dir, "stubs", "catalogue");
            }
        }

        public static void Start()
        {
            if (listener != null)
            {
                return;
            }
            listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            HttpListener current = listener;
            new Thread(() => Serve(current)) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        private static void Serve(HttpListener server)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = server.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string file = Path.Combine(Folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(file))
                {
                    byte[] body = File.ReadAllBytes(file);
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }

    /// <summary>
    /// Points the registry stand-in at a new, empty folder.
    /// </summary>
    public static class Registry
    {
        public static string UseNew()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SQLtoolbox.Tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SQLTOOLBOX_REGISTRY", folder);
            return folder;
        }
    }

    /// <summary>
    /// One UI thread with a message loop for all tests, and the main window, made once as
    /// Program makes it.
    /// </summary>
    public static class Ui
    {
        private static Form host;
        private static MainForm mainForm;

        /// <summary>
        /// The form that runs calls on the UI thread, made on first use (not in a static
        /// constructor: the UI thread sets the field while the type is being initialised).
        /// </summary>
        private static Form Host
        {
            get
            {
                lock (typeof(Ui))
                {
                    if (host == null)
                    {
                        ManualResetEvent ready = new ManualResetEvent(false);
                        Form made = null;
                        Thread thread = new Thread(() =>
                        {
                            made = new Form();
                            IntPtr handle = made.Handle;
                            ready.Set();
                            System.Windows.Forms.Application.Run();
                        });
                        thread.IsBackground = true;
                        thread.Start();
                        ready.WaitOne();
                        host = made;
                    }
                    return host;
                }
            }
        }

        public static SQLtoolboxApplication App
        {
            get { return SQLtoolboxApplication.Instance; }
        }

        /// <summary>
        /// The main window, shown, with the catalogue loaded.
        /// </summary>
        public static MainForm MainForm
        {
            get
            {
                if (mainForm == null)
                {
                    CatalogueServer.Start();
                    mainForm = Invoke(() => new MainForm());
                    Invoke(() => mainForm.Show());
                    Assert.True(WaitUntil(() => App.GetProducts(ProductCategory.New).Count > 0));
                }
                App.MainForm = mainForm;
                return mainForm;
            }
        }

        public static T Invoke<T>(Func<T> function)
        {
            return (T)Host.Invoke(function);
        }

        public static void Invoke(Action action)
        {
            Host.Invoke(action);
        }

        /// <summary>
        /// Starts the action on the UI thread without waiting, for actions that open a dialog.
        /// </summary>
        public static void Post(Action action)
        {
            Host.BeginInvoke(action);
        }

        /// <summary>
        /// Checks the condition on the UI thread until it holds, for at most ten seconds.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < end)
            {
                if (Invoke(condition))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>
        /// Reads a private field of a window or control.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls a private event handler of a window or control.
        /// </summary>
        public static void Call(object owner, string name, params object[] args)
        {
            Invoke(() => owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args));
        }

        /// <summary>
        /// Starts a private event handler that opens a dialog, without waiting.
        /// </summary>
        public static void PostCall(object owner, string name, params object[] args)
        {
            Post(() => owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args));
        }

        /// <summary>
        /// Finds the open dialog whose text holds the given text, or null.
        /// </summary>
        public static Form FindDialog(string text)
        {
            return Invoke(() =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (field != null && ((string)field.GetValue(form)).Contains(text))
                    {
                        return form;
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// Waits for a dialog holding the text, closes it and returns its whole text.
        /// </summary>
        public static string CloseDialog(string text)
        {
            Form dialog = null;
            Assert.True(WaitUntil(() => (dialog = FindDialog(text)) != null), "no dialog with " + text);
            string whole = Invoke(() => (string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
            Invoke(() => dialog.Close());
            return whole;
        }

        /// <summary>
        /// Colour of an image's first pixel, to tell the placeholder images apart.
        /// </summary>
        public static Color FirstPixel(Image image)
        {
            return ((Bitmap)image).GetPixel(0, 0);
        }

        /// <summary>
        /// An image of the application's resources.
        /// </summary>
        public static Image Resource(string name)
        {
            Type resources = typeof(SQLtoolboxApplication).Assembly.GetType("Melretro.SQLtoolbox.DesktopClient.Properties.Resources");
            return (Image)resources.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }
    }
}
