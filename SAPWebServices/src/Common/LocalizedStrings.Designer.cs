namespace TalvoNix.SAPWebServices.Common {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizedStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LocalizedStrings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalvoNix.SAPWebServices.Common.LocalizedStrings", typeof(LocalizedStrings).Assembly);
                    resourceMan = temp;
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
        
        internal static string InterfaceErrorMessage {
            get {
                return ResourceManager.GetString("InterfaceErrorMessage", resourceCulture);
            }
        }
        
        internal static string InterfaceLogErrorMessage {
            get {
                return ResourceManager.GetString("InterfaceLogErrorMessage", resourceCulture);
            }
        }
        
        internal static string LogHandleMessage {
            get {
                return ResourceManager.GetString("LogHandleMessage", resourceCulture);
            }
        }
        
        internal static string LoggingServiceError {
            get {
                return ResourceManager.GetString("LoggingServiceError", resourceCulture);
            }
        }
        
        internal static string LogPollingError {
            get {
                return ResourceManager.GetString("LogPollingError", resourceCulture);
            }
        }
        
        internal static string UnableToWriteInterfaceLog {
            get {
                return ResourceManager.GetString("UnableToWriteInterfaceLog", resourceCulture);
            }
        }
        
        internal static string WriteToLocalLog {
            get {
                return ResourceManager.GetString("WriteToLocalLog", resourceCulture);
            }
        }
    }
}
