namespace Melretro.SQLtoolbox.DesktopClient.Properties
{
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melretro.SQLtoolbox.DesktopClient.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Alerts32 {
            get {
                object obj = ResourceManager.GetObject("Alerts32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap badge {
            get {
                object obj = ResourceManager.GetObject("badge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap badge_new {
            get {
                object obj = ResourceManager.GetObject("badge_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap CameraVideo48 {
            get {
                object obj = ResourceManager.GetObject("CameraVideo48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkdownarrow16x16 {
            get {
                object obj = ResourceManager.GetObject("darkdownarrow16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkrightarrow {
            get {
                object obj = ResourceManager.GetObject("darkrightarrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap default_screenshot {
            get {
                object obj = ResourceManager.GetObject("default_screenshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap default_toolbox_icon {
            get {
                object obj = ResourceManager.GetObject("default_toolbox_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Move_Previous__Arrow_24 {
            get {
                object obj = ResourceManager.GetObject("Move_Previous__Arrow_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Move_Previous__Arrow_32 {
            get {
                object obj = ResourceManager.GetObject("Move_Previous__Arrow_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap screenshot_not_found {
            get {
                object obj = ResourceManager.GetObject("screenshot_not_found", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button_blue {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button_disabled {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button_hover {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button_hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button_hover_blue {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button_hover_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button_pressed {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button_pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sqltoolbox_action_button_pressed_blue {
            get {
                object obj = ResourceManager.GetObject("sqltoolbox_action_button_pressed_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon SQLtoolboxIcon {
            get {
                object obj = ResourceManager.GetObject("SQLtoolboxIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon toolbox {
            get {
                object obj = ResourceManager.GetObject("toolbox", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string UnhandledException {
            get {
                return ResourceManager.GetString("UnhandledException", resourceCulture);
            }
        }
    }
}
