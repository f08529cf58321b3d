namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    /// <summary>The Project interface represents a project - that is, an entity of the Solution that contains ProjectItem objects and represents the project in Visual Studio.</summary>
    [ComImport]
    [Guid("866311e6-c887-4143-9833-645f5b93f6f1")]
    [DefaultMember("Name")]
    public interface Project
    {
        /// <summary>The name of the project.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]get; [param: MarshalAs(UnmanagedType.BStr)]
[param: In]
[DispId(0)]set; }

        /// <summary>A fully qualified path to the project's file, if simple untitled project then the storage is not defined.</summary>
        string FileName { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(109)]get; }

        /// <summary>A unique identifier which represents the project type, as a GUID string.</summary>
        string Kind { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(201)]get; }

        /// <summary>Gets the collection of child ProjectItems items for the Project.</summary>
        ProjectItems ProjectItems { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(202)]get; }

        /// <summary>Gets the collection of all available Properties for the Project object.</summary>
        Properties Properties { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(203)]get; }

        /// <summary>Gets the full path of the object.</summary>
        string FullName { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(209)]get; }

        /// <summary>Gets the ConfigurationManager object for this project.</summary>
        ConfigurationManager ConfigurationManager { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(213)]get; }

    } // interface Project
}
