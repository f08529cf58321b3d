/* EnvDTE80.DTE2 */
namespace EnvDTE80
{
    using EnvDTE;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The DTE2 object is the top-level object in the Visual Studio automation model and contains all the other objects in the object model, including the Solution, Properties, ToolWindows, Commands, and other objects.
    /// </summary>
    [Guid("2EE1E9FA-0AFE-4348-A89F-ED9CB45C99CF")]
    [ComImport]
    [DefaultMember("Name")]
    public interface DTE2 : _DTE
    {
        /// <summary>
        /// Gets the Solution object of the current environment instance.
        /// </summary>
        Solution Solution
        {
            // DispId 209 and the interface marshalling must match the automation model, since this
            // type is matched to the host object by Guid rather than by assembly, and callers
            // receive the live solution object.
            [DispId(209)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
