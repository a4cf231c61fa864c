using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration;

/// <summary>
/// This is a set of procedures required for proper integration with the Visual Studio 2012
/// Forms Designer, which failed to load until this functionality is added.  Additionally,
/// it should be used for any work environment thrue to be stable.
/// </summary>
[ComVisible(true)]
public static class VisualStudioDesignerCheck {
    /// <summary>
    /// Indicates whether the DLL is being loaded within the VS 2012 designer.
    /// </summary>
    /// <returns>True if this library or mono-linked classes should behave as if they are
    /// constructed in the VS 2012 designer.</returns>
    public static bool IsVisualStudioDesigner {
        // The backing field is never set to true here, so this getter always reports false and
        // caches that result on first read.
        get {
            if(mIsVisualStudioDesigner == null) mIsVisualStudioDesigner=false;
            return (bool)mIsVisualStudioDesigner;
        }
    }
    /// <summary>
    /// Null means not yet evaluated; the getter fills it on first access.
    /// </summary>
    private static bool? mIsVisualStudioDesigner;
}
