namespace DSP_Update_Firmware.Properties {
    
    
    /// <summary>
    /// Strongly typed access to the images of Resources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DSP_Update_Firmware.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap ico_run {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico_run", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap ico_stop {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico_stop", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap CLOSE {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CLOSE", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap ico_load {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico_load", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap help {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("help", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap ico16_find {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico16_find", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap ico16_run {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico16_run", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap ico16_error {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico16_error", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap ico16_ok {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ico16_ok", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap delete2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("delete2", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap usb32 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("usb32", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap cpu {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("cpu", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap stop {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("stop", resourceCulture)));
            }
        }
    }
}
