/*
 * Exposes the assembly's embedded string resources through one ResourceManager, which is created
 * on first use, and offers a typed property for the category text key.
 */
namespace Fenviria.NShape.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only on first access and cached. The base name must match
                // the embedded resource's full name, or later lookups throw.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Fenviria.NShape.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SCADA.
        /// </summary>
        internal static string Text_SCADACategory {
            get {
                // The lookup uses the current UI culture, falling back to the neutral resources,
                // and yields null if the key is absent.
                return ResourceManager.GetString("Text_SCADACategory");
            }
        }
    }
}
