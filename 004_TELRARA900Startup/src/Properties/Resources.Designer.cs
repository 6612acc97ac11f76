namespace TELRARA900Startup.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   The wizard's keys; their texts are in 006's Properties/Resources.resx, which serves both programs.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TELRARA900VersionUp.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string dmsg0010 {
            get {
                return ResourceManager.GetString("dmsg0010", resourceCulture);
            }
        }

        public static string dmsg0020 {
            get {
                return ResourceManager.GetString("dmsg0020", resourceCulture);
            }
        }

        public static string dmsg0030 {
            get {
                return ResourceManager.GetString("dmsg0030", resourceCulture);
            }
        }

        public static string dmsg0040 {
            get {
                return ResourceManager.GetString("dmsg0040", resourceCulture);
            }
        }

        public static string dmsg0101 {
            get {
                return ResourceManager.GetString("dmsg0101", resourceCulture);
            }
        }

        public static string dmsg0202 {
            get {
                return ResourceManager.GetString("dmsg0202", resourceCulture);
            }
        }

        public static string dmsg0205 {
            get {
                return ResourceManager.GetString("dmsg0205", resourceCulture);
            }
        }

        public static string dmsg0302 {
            get {
                return ResourceManager.GetString("dmsg0302", resourceCulture);
            }
        }

        public static string dmsg3001 {
            get {
                return ResourceManager.GetString("dmsg3001", resourceCulture);
            }
        }

        public static string dmsg3002 {
            get {
                return ResourceManager.GetString("dmsg3002", resourceCulture);
            }
        }

        public static string dmsg3003 {
            get {
                return ResourceManager.GetString("dmsg3003", resourceCulture);
            }
        }

        public static string dmsg3203 {
            get {
                return ResourceManager.GetString("dmsg3203", resourceCulture);
            }
        }

        public static string dmsg3204 {
            get {
                return ResourceManager.GetString("dmsg3204", resourceCulture);
            }
        }

        public static string dmsg3205 {
            get {
                return ResourceManager.GetString("dmsg3205", resourceCulture);
            }
        }

        public static string dmsg3206 {
            get {
                return ResourceManager.GetString("dmsg3206", resourceCulture);
            }
        }

        public static string dmsg3207 {
            get {
                return ResourceManager.GetString("dmsg3207", resourceCulture);
            }
        }

        public static string dmsg3208 {
            get {
                return ResourceManager.GetString("dmsg3208", resourceCulture);
            }
        }

        public static string dmsg3210 {
            get {
                return ResourceManager.GetString("dmsg3210", resourceCulture);
            }
        }

        public static string dmsg3217 {
            get {
                return ResourceManager.GetString("dmsg3217", resourceCulture);
            }
        }

        public static string dmsg3218 {
            get {
                return ResourceManager.GetString("dmsg3218", resourceCulture);
            }
        }

        public static string dmsg3219 {
            get {
                return ResourceManager.GetString("dmsg3219", resourceCulture);
            }
        }

        public static string msg00032 {
            get {
                return ResourceManager.GetString("msg00032", resourceCulture);
            }
        }

        public static string msg00036 {
            get {
                return ResourceManager.GetString("msg00036", resourceCulture);
            }
        }

        public static string msg00046 {
            get {
                return ResourceManager.GetString("msg00046", resourceCulture);
            }
        }

        public static string stpMsg00011 {
            get {
                return ResourceManager.GetString("stpMsg00011", resourceCulture);
            }
        }

        public static string stpMsg00021 {
            get {
                return ResourceManager.GetString("stpMsg00021", resourceCulture);
            }
        }

        public static string stpMsg00031 {
            get {
                return ResourceManager.GetString("stpMsg00031", resourceCulture);
            }
        }

        public static string stpMsg01000 {
            get {
                return ResourceManager.GetString("stpMsg01000", resourceCulture);
            }
        }

        public static string stpMsg02000 {
            get {
                return ResourceManager.GetString("stpMsg02000", resourceCulture);
            }
        }

        public static string stpMsg02005 {
            get {
                return ResourceManager.GetString("stpMsg02005", resourceCulture);
            }
        }

        public static string stpMsg02010 {
            get {
                return ResourceManager.GetString("stpMsg02010", resourceCulture);
            }
        }

        public static string stpMsg02011 {
            get {
                return ResourceManager.GetString("stpMsg02011", resourceCulture);
            }
        }

        public static string stpMsg02020 {
            get {
                return ResourceManager.GetString("stpMsg02020", resourceCulture);
            }
        }

        public static string stpMsg03000 {
            get {
                return ResourceManager.GetString("stpMsg03000", resourceCulture);
            }
        }

        public static string stpMsg03010 {
            get {
                return ResourceManager.GetString("stpMsg03010", resourceCulture);
            }
        }

        public static string stpMsg03011 {
            get {
                return ResourceManager.GetString("stpMsg03011", resourceCulture);
            }
        }

        public static string stpMsg03012 {
            get {
                return ResourceManager.GetString("stpMsg03012", resourceCulture);
            }
        }

        public static string stpMsg03013 {
            get {
                return ResourceManager.GetString("stpMsg03013", resourceCulture);
            }
        }

        public static string stpMsg03014 {
            get {
                return ResourceManager.GetString("stpMsg03014", resourceCulture);
            }
        }
    }
}
