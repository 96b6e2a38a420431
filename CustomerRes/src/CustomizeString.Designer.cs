namespace CustomerRes {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CustomizeString {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CustomizeString() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CustomerRes.CustomizeString", typeof(CustomizeString).Assembly);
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

        internal static string _AboutBoxTitle {
            get {
                return ResourceManager.GetString("_AboutBoxTitle", resourceCulture);
            }
        }

        internal static string _AWiCMgrName {
            get {
                return ResourceManager.GetString("_AWiCMgrName", resourceCulture);
            }
        }

        internal static string _AWiCName {
            get {
                return ResourceManager.GetString("_AWiCName", resourceCulture);
            }
        }

        internal static string _companyNameLong {
            get {
                return ResourceManager.GetString("_companyNameLong", resourceCulture);
            }
        }

        internal static string _companyNameShort {
            get {
                return ResourceManager.GetString("_companyNameShort", resourceCulture);
            }
        }

        internal static string _copyRight {
            get {
                return ResourceManager.GetString("_copyRight", resourceCulture);
            }
        }

        internal static string _custAWiCICSName {
            get {
                return ResourceManager.GetString("_custAWiCICSName", resourceCulture);
            }
        }

        internal static string _custAWiCMgrName {
            get {
                return ResourceManager.GetString("_custAWiCMgrName", resourceCulture);
            }
        }

        internal static string _custAWiCName {
            get {
                return ResourceManager.GetString("_custAWiCName", resourceCulture);
            }
        }

        internal static string _custS64CPAName {
            get {
                return ResourceManager.GetString("_custS64CPAName", resourceCulture);
            }
        }

        internal static string _GenericProductName {
            get {
                return ResourceManager.GetString("_GenericProductName", resourceCulture);
            }
        }

        internal static string _ICSName {
            get {
                return ResourceManager.GetString("_ICSName", resourceCulture);
            }
        }
    }
}
