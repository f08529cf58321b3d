namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    /// <summary>The ProjectItem interface represents a project item, such as a file in the project.</summary>
    [ComImport]
    [Guid("0b48100a-473e-433c-ab8f-66b9739ab620")]
    [DefaultMember("Name")]
    public interface ProjectItem
    {
        /// <summary>The name of the project item.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]get; [param: MarshalAs(UnmanagedType.BStr)]
[param: In]
[DispId(0)]set; }

        /// <summary>A GUID string indicating the kind or type of the object.</summary>
        string Kind { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(201)]get; }

        /// <summary>Gets the collection of child ProjectItem objects for the ProjectItem.</summary>
        ProjectItems ProjectItems { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(203)]get; }

        /// <summary>Gets the IDispatch object pointer of the ProjectItem automation wrapper.</summary>
        object Object { [return: MarshalAs(UnmanagedType.IDispatch)]
[DispId(108)]get; }

        /// <summary>Gets the FileCodeModel interface for this ProjectItem.</summary>
        FileCodeModel FileCodeModel { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(117)]get; }

        /// <summary>Gets a wrapper around the native implementation of the project within the ProjectItem.</summary>
        Project SubProject { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(120)]get; }

    } // interface ProjectItem
}
